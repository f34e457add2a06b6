/*
 * Base for host network commands: it exposes the parameters as AttachNetworkToVdsParameters and
 * exposes the network name, which the CustomLogField attribute names as a log field.
 */
namespace VdcBLL
{
    using VdcDAL;
    using VdcCommon.VdcAction;
    using VdcDAL.DbBroker.AuditLogHandling;

    [CustomLogField("NetworkName")]
    internal abstract class VdsNetworkCommand : VdsCommand
    {
        internal VdsNetworkCommand(AttachNetworkToVdsParameters parameters)
            : base(parameters)
        {
        }

        protected AttachNetworkToVdsParameters NetworkParameters
        {
            get { return Parameters as AttachNetworkToVdsParameters; }
        }

        public string NetworkName
        {
            get { return NetworkParameters.Network.name; }
        }
    }
}
