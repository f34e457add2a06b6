/*
 * Numeric keys for console settings common to every protocol. Their values 1 to 4 do not overlap
 * the Spice keys 10 to 13.
 */
using Brironor.MetaPortal.Providers;
using System.Web;
using System.Web.Security;
using System.Web.UI;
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
