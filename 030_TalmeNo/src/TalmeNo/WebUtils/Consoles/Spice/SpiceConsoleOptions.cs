using Brironor.MetaPortal.Providers;
using System.Web;
using MetaConn = Brironor.MetaPortal.BLL.RDP;
using System.Web.Security;
using System.Web.UI;
using Brironor.VDC.BLL.Common;
using MetaPortal;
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
