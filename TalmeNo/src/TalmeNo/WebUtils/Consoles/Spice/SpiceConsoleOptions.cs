/*
 * Numeric keys for Spice console settings, numbered from 10. BaseSpiceProtocol.DefaultOptions
 * writes them into its key;value option string.
 */
using Brironor.MetaPortal.Providers;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using VdcDAL;
using VdcCommon.VdcQueries;

namespace TalmeNo.WebUtils.Consoles.Spice
{
    public enum SpiceConsoleOptions
    {
        // display options
        EnableCtrlAltDeleteSending = 10,
        NoTaskMgrExecution = 11,
        EnableUsbAutoShare = 12,
        DisplayID = 13
    }
}
