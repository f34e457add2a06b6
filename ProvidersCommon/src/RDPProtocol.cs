/*
 * Supplies the fixed RDP paths, names and default options shared by RDP-based protocols, and
 * leaves connecting and disconnecting to subclasses.
 */
using Brironor.MetaPortal.Providers;

namespace ProvidersCommon
{
    /// <summary>
    /// Parent class for RDP-based protocols.
    /// </summary>
    [System.Serializable]
    public abstract class RDPProtocol : IProtocol
    {
        /// <summary>
        /// Path to JavaScript file that defines everything needed for GUI.
        /// </summary>
        public string ComponentJSPath
        {
            get
            {
                return "~/Consoles/RDP/RdpOpener.js";
            }
        }

        public string OptionsDialogPath
        {
            get { return "~/User/uc/TalmeNoRDPOptionsDialog.ascx"; }
        }

        public string Name { get { return "RDP"; } }

        public virtual string ID { get { return "RDP"; } }

        /// <summary>
        /// Yields "20;false", a single pair keyed by the numeric UserLocalDrives value, in the
        /// name;value form that ProtocolOptions parses even without a trailing ;;.
        /// </summary>
        public virtual string DefaultOptions { get { return string.Format("{0};{1}", (int)RdpConsoleOptions.UserLocalDrives, "false"); } }

        public string DisconnectCodesResourceName
        {
            get { return "RdpErrors"; }
        }

        public abstract string Connect(IDesktop desktop, string user, string password, string domain, string options, ClientInfo clientInfo, out string message);

        public abstract void Disconnect(IDesktop desktop);
    }

    /// <summary>
    /// Members are used by number as option names, as in DefaultOptions, so stored option strings
    /// depend on these exact values.
    /// </summary>
    public enum RdpConsoleOptions { UserLocalDrives = 20, ShowRestoreButton = 21 };
}
