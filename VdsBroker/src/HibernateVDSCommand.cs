/*
 * Asks the host to hibernate a VM, sending the VM id as a string together with the hibernation
 * volume handle from the parameters. The reply is kept in status and no return value is set.
 */
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    internal class HibernateVDSCommand : VdsBrokerCommand
    {

        internal HibernateVDSCommand(HibernateVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private HibernateVDSCommandParameters HibernateParameters
        {
            get
            {
                return Parameters as HibernateVDSCommandParameters;
            }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
             status = Broker.hibernate(HibernateParameters.VmId.ToString(), HibernateParameters.HibernationVolHandle);//<xmlrpc input
            //Invoke return value
            ProceedProxyReturnValue();
        }
    }
}
