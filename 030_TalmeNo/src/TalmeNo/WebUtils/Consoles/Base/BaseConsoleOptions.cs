using Brironor.MetaPortal.Providers;
using System.Web;
using MetaConn = Brironor.MetaPortal.BLL.RDP;
using System.Web.Security;
using System.Web.UI;
using Brironor.VDC.BLL.Common;
using MetaPortal;
using VdcDAL;
using VdcCommon.VdcQueries;

namespace TalmeNo.WebUtils.Consoles.Base
{
    public enum BaseConsoleOptions
    {
        // display options
        ClientStateFieldID = 1,
        DisconnectLinkID = 2,

        AppURL = 3,
        ProtocolID = 4
    }
}
