/*
 * Abstract RDP protocol base that reports the constant RDP_PROTOCOL_ID as its ID and whose
 * Disconnect does nothing. Derived classes supply the rest of the protocol.
 */
using System.Web;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcUtils;
using ProvidersCommon;
using VdcCommon.VdcAction;
using WebUtils;

namespace WebUtils.Consoles.RDP.Code
{
    public abstract class BaseTalmeNoRDPProtocol : RDPProtocol
    {        
        public const string RDP_PROTOCOL_ID = "RHEV RDP";

        public override string ID
        {
            get { return RDP_PROTOCOL_ID; }
        }
     
        public override void Disconnect(Brironor.MetaPortal.Providers.IDesktop desktop)
        {  
        }
    }
}
