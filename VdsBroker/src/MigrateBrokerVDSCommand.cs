/*
 * Starts a migration of a VM between two hosts. The constructor logs the request and builds an
 * XmlRpcStruct holding the VM id, source, destination and method name. ExecuteVdsBrokerCommand
 * then sends that struct unchanged.
 */
using System;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    /// <summary>
    /// Issue a migrate() command
    /// </summary>
    internal class MigrateBrokerVDSCommand : VdsBrokerCommand
    {
        // Migration info container
        private XmlRpcStruct migrationInfo = new XmlRpcStruct();

        public MigrateBrokerVDSCommand(MigrateVDSCommandParameters parameters)
            : base(parameters)
        {
            // The migration method enum is converted to the text form that the struct carries.
            string method = VdsProperties.MigrationMethosToString(parameters.MigrationMethod);
            QLogger.Instance.DebugFormat("VdsBroker::migrate::Entered (vm_guid='{0}', srcHost='{1}', dstHost='{2}',  method='{3}'",
                parameters.VmId.ToString(), parameters.SrcHost, parameters.DstHost, method);

            // construct migration info
            migrationInfo = new XmlRpcStruct();
            migrationInfo.Add(VdsProperties.vm_guid, parameters.VmId.ToString());
            // String.Format with {0} turns the host value into text, so a null host becomes an
            // empty string.
            migrationInfo.Add(VdsProperties.src, String.Format("{0}", parameters.SrcHost));
            migrationInfo.Add(VdsProperties.dst, String.Format("{0}", parameters.DstHost));
            migrationInfo.Add(VdsProperties.method, method);
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            status = Broker.migrate(migrationInfo);//<xmlrpc input
            //Invoke return value
            ProceedProxyReturnValue();
        }
    }
}
