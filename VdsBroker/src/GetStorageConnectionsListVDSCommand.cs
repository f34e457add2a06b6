/*
 * Lists the storage server connections the host has for a storage pool and converts them into
 * storage_server_connections objects. Only two keys of each returned struct are read: serverType
 * into storage_type and target into connection. Every other field stays at its default.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using CookComputing.XmlRpc;
using VdcDAL;
using VdcUtils;
using VdcCommon.VDSCommands;



namespace VdsBroker
{
    class GetStorageConnectionsListVDSCommand : VdsBrokerCommand
    {
        private ServerConnectionListReturnForXmlRpc _result; 
        internal GetStorageConnectionsListVDSCommand(GetStorageConnectionsListVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            
                // The reply must be stored in _result before ProceedProxyReturnValue runs, since
                // ReturnStatus reads its status.
                _result = Broker.getStorageConnectionsList(((GetStorageConnectionsListVDSCommandParameters)Parameters).StoragePoolId.ToString());
                ProceedProxyReturnValue();
                List<storage_server_connections> conList = new List<storage_server_connections>();
                foreach (XmlRpcStruct xcon in _result.mConnectionList)
                {
                    storage_server_connections con = new storage_server_connections();
                    // serverType is unboxed straight to StorageType, so it must arrive as a boxed
                    // value of the enum's underlying type, or the cast throws
                    // InvalidCastException.
                    if (((Hashtable)xcon).Contains("serverType")) con.storage_type = (VdcDAL.StorageType)xcon["serverType"];
                    if (((Hashtable)xcon).Contains("target")) con.connection = xcon["target"].ToString();
                    conList.Add(con);
                    

                }
                ReturnValue =  conList;
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus;}
        }

        protected override Object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
}
