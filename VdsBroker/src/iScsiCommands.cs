/*
 * Two iSCSI queries run on a host. Target discovery sends one connection, built by
 * ConnectStorageServerVDSCommand, and expands the returned IQNs into one connection per target.
 * The session query turns each reported session struct into a connection with
 * GetDeviceListVDSCommand's parser. Both check the reply status before parsing.
 */
using System.Collections.Generic;
using VdcCommon;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcDAL;
using CookComputing.XmlRpc;
using VdcCommon.AsyncTasks;
using VdcCommon.Errors;
using VdsBroker;

namespace VdsBroker
{
    internal class DiscoverSendTargetsVDSCommand : VdsBrokerCommand
    {
        protected IQNListReturnForXmlRpc _result;
        internal DiscoverSendTargetsVDSCommand(DiscoverSendTargetsVDSCommandParameters parameters)
            : base(parameters)
        {

        }
        private DiscoverSendTargetsVDSCommandParameters DiscoverParameters
        {
            get { return (Parameters as DiscoverSendTargetsVDSCommandParameters); }
        }
        protected override void ExecuteVdsBrokerCommand()
        {
            _result = Broker.discoverSendTargets(ConnectStorageServerVDSCommand.CreateStructFromConnection(DiscoverParameters.Connection));
            ProceedProxyReturnValue();
            ReturnValue = ParseIQNList(_result.iqnList);
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        /// <summary>
        /// Each entry is a Clone() of the requested connection with its own iqn set. Example: one
        /// portal connection and two returned IQNs yield two connections, one per IQN. A null IQN
        /// array throws at Length.
        /// </summary>
        private List<storage_server_connections> ParseIQNList(string[] iqnList)
        {
            List<storage_server_connections> list = new List<storage_server_connections>(iqnList.Length);
            storage_server_connections conn;
            foreach (string iqn in iqnList)
            {
                conn = (storage_server_connections)DiscoverParameters.Connection.Clone();
                conn.iqn = iqn;
                list.Add(conn);
            }
            return list;
        }
        protected override object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
    internal class GetStorageSessionsListVDSCommand : VdsBrokerCommand
    {
        protected SessionsListReturnForXmlRpc _result;
        internal GetStorageSessionsListVDSCommand(VdsIdVDSCommandParametersBase parameters)
            : base(parameters)
        {

        }
        protected override void ExecuteVdsBrokerCommand()
        {
            _result = Broker.getSessionList();
            ProceedProxyReturnValue();
            ReturnValue = ParseSessionsList(_result.sessionsList);

        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        /// <summary>
        /// Sessions are converted in the order received; a null array throws at Length.
        /// </summary>
        private List<storage_server_connections> ParseSessionsList(CookComputing.XmlRpc.XmlRpcStruct[] sessionsList)
        {
            List<storage_server_connections> list = new List<storage_server_connections>(sessionsList.Length);
            foreach (XmlRpcStruct xmlConnection in sessionsList)
            {
                list.Add(GetDeviceListVDSCommand.ParseConnection(xmlConnection));
            }
            return list;
        }
        protected override object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }

}
