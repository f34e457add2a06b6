/*
 * Queries the host's capabilities and writes them into the VDS object's dynamic data in place, so
 * the caller sees the update through the same object.
 */
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    /// <summary>
    /// Get VDS capabilities
    /// </summary>
    internal class GetCapabilitiesVDSCommand : InfoVdsBrokerCommand
    {
        internal GetCapabilitiesVDSCommand(VdsIdAndVdsVDSCommandParametersBase parameters)
            : base(parameters)
        {
            Vds = parameters.Vds;
            // When no VDS is supplied, it is loaded by VdsId and stored back into the parameters
            // so the caller holds the updated object.
            if (Vds == null)
            {
                Vds = DbFacade.Instance.GetVdsByVdsId(parameters.VdsId);
                parameters.Vds = Vds;
            }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            infoReturn = Broker.getCapabilities();//<xmlrpc input
            //Invoke return value
            ProceedProxyReturnValue();
            VdsBrokerObjectsBuilder.updateVDSDynamicData(Vds, infoReturn.mInfo);
        }
    }
}
