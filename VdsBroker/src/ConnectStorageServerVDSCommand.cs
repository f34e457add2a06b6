/*
 * Connects a host to storage servers: each connection record in the parameters becomes an XML-RPC
 * struct, and the array goes to the broker's connectStorageServer call together with the storage
 * type and pool id. The broker's reply is kept in _result, which feeds both the overridden
 * ReturnStatus and ReturnValueFromBroker. After the status is processed, the per-connection
 * results are turned into a dictionary of id to success, which becomes ReturnValue. Rollback
 * undoes the connection by running DisconnectStorageServer with the same parameters. A derived
 * validate command reuses the struct building, the result field and the status parsing.
 */
using System;
using System.Collections.Generic;
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;
using VdcDAL;
using System.Transactions;
using VdsBroker;

namespace VdsBroker
{
    internal class ConnectStorageServerVDSCommand : VdsBrokerCommand
    {
        /// <summary>
        /// Holds the last broker reply; it is set by ExecuteVdsBrokerCommand, and the status and
        /// return value properties read it.
        /// </summary>
        protected ServerConnectionStatusReturnForXmlRpc _result;

        internal ConnectStorageServerVDSCommand(ConnectStorageServerVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected ConnectStorageServerVDSCommandParameters ConnectionParameters {
            get{ return base.Parameters as ConnectStorageServerVDSCommandParameters; }            
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            // The storage type enum is sent as its integer value and the pool id is sent as a
            // string.
            _result = Broker.connectStorageServer((int)ConnectionParameters.StorageType, ConnectionParameters.StoragePoolId.ToString(), BuildStructFromConnectionListObject());
            ProceedProxyReturnValue();
            // Runs only after ProceedProxyReturnValue, so the per-connection map is built from a
            // reply whose overall status has already been processed.
            ReturnValue = GetStatusListFromResult();
        }

        public override void Rollback(System.Transactions.Enlistment enlistment)
        {
            try
            {
                // Disconnects through ResourceManager with the same parameter object, so exactly
                // the connections listed for the connect are torn down.
                ResourceManager.Instance.RunVdsCommand(VDSCommandType.DisconnectStorageServer, ConnectionParameters);
            }
            catch (Exception ex)
            {
                // Errors are only logged, so rollback never throws to the transaction.
                VdcUtils.QLogger.Instance.Error("Exception in Rollback ExecuteVdsBrokerCommand", ex);
            }
        }

        /// <summary>
        /// Builds one struct per connection, in list order, into an array sized to the list's
        /// Count; an empty list gives an empty array.
        /// </summary>
        protected XmlRpcStruct[] BuildStructFromConnectionListObject()
        {
            XmlRpcStruct[] connections = new XmlRpcStruct[ConnectionParameters.ConnectionList.Count];
            int i = 0;
            foreach (storage_server_connections connection in ConnectionParameters.ConnectionList)
            {
                connections[i] = CreateStructFromConnection(connection);
                i++;
            }
            return connections;
        }

        /// <summary>
        /// Every key (id, connection, portal, port, iqn, user, password) is always present; a null
        /// or empty source field is sent as an empty string, and a null id is sent as the string
        /// form of Guid.Empty.
        /// </summary>
        internal static XmlRpcStruct CreateStructFromConnection(storage_server_connections connection)
        {
            XmlRpcStruct returnVal = new XmlRpcStruct();
            returnVal.Add("id", connection.id ?? Guid.Empty.ToString());
            if (!string.IsNullOrEmpty(connection.connection))
            {
                returnVal.Add("connection", connection.connection);
            }
            else
            {
                returnVal.Add("connection", string.Empty);
            }

            if (!string.IsNullOrEmpty(connection.portal))
            {
                returnVal.Add("portal", connection.portal);
            }
            else
            {
                returnVal.Add("portal", string.Empty);
            }

            if (!string.IsNullOrEmpty(connection.port))
            {
                returnVal.Add("port", connection.port);
            }
            else
            {
                returnVal.Add("port", string.Empty);
            }

            if (!string.IsNullOrEmpty(connection.iqn))
            {
                returnVal.Add("iqn", connection.iqn);
            }
            else
            {
                returnVal.Add("iqn", string.Empty);
            }

            if (!string.IsNullOrEmpty(connection.user_name))
            {
                returnVal.Add("user", connection.user_name);
            }
            else
            {
                returnVal.Add("user", string.Empty);
            }

            if (!string.IsNullOrEmpty(connection.password))
            {
                returnVal.Add("password", connection.password);
            }
            else
            {
                returnVal.Add("password", string.Empty);
            }

            return returnVal;

        }

        /// <summary>
        /// The overall status comes from the connect reply instead of the inherited status field.
        /// </summary>
        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        /// <summary>
        /// A connection counts as successful only when its returned status text is exactly "0"; any
        /// other code maps to false. For example, id "a" with status 0 becomes a → true, and id "b"
        /// with status 451 becomes b → false. Dictionary.Add throws ArgumentException if the reply
        /// repeats an id.
        /// </summary>
        protected Dictionary<string, bool> GetStatusListFromResult()
        {

            Dictionary<string, bool> statusList = new Dictionary<string, bool>(_result.mStatusList.Length);
            foreach (XmlRpcStruct returnedStatus in _result.mStatusList)
            {
                statusList.Add(returnedStatus["id"].ToString(), returnedStatus["status"].ToString() == "0");
            }
            return statusList;
        }

        protected override object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
}
