/*
 * Declares two enumerations: one names kinds of VDS host, the other names ISO tools variants with
 * fixed integer values.
 */
using System.Net.Sockets;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Resources;
using Tamir.SharpSsh;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Data.SqlClient;


namespace IsoUploader
{
    public enum VDSType
    {
        /// <summary>
        /// Implicit values follow declaration order (VDS 0, PowerClient 1, oVirtNode 2), so
        /// reordering changes each member's integer.
        /// </summary>
        VDS, PowerClient, oVirtNode
    }

    public enum IsoToolsType
    {
        /// <summary>
        /// Explicit values keep each integer fixed regardless of member order.
        /// </summary>
        NewTools = 0, NotTools = 1, OldTools = 2
    }
}
