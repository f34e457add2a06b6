/*
 * Fetches the static description of one storage domain and builds a storage_domain_static with its
 * name, storage type, domain class and a link to where it is stored. ExecuteVdsBrokerCommand keeps
 * the reply in _result for the ReturnStatus override, processes the status and builds the object
 * from mStorageInfo. For NFS domains the builder asks the database, through DbFacade, for an
 * existing server connection to reuse. For other known types it records the volume group uuid
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using CookComputing.XmlRpc;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;
namespace VdsBroker
{
    class HSMGetStorageDomainInfoVDSCommand : VdsBrokerCommand
    {
        private OneStorageDomainInfoReturnForXmlRpc _result;
        internal HSMGetStorageDomainInfoVDSCommand(HSMGetStorageDomainInfoVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private HSMGetStorageDomainInfoVDSCommandParameters GetParameters
        {
            get { return Parameters as HSMGetStorageDomainInfoVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
                _result = Broker.getStorageDomainInfo(GetParameters.StorageDomainId.ToString());
                ProceedProxyReturnValue();

                storage_domain_static storageStatic = BuildStorageStaticFromXmlRpcStruct(_result.mStorageInfo);
                storageStatic.id = GetParameters.StorageDomainId;
                // The builder leaves id unset, so it is filled here from the requested domain id.
                ReturnValue = (object) storageStatic;

        }

        private storage_domain_static BuildStorageStaticFromXmlRpcStruct(XmlRpcStruct xmlRpcStruct)
        {
            try
            {
                storage_domain_static storageStatic = new storage_domain_static();

                if (((Hashtable)xmlRpcStruct).Contains("name"))
                {
                    storageStatic.storage_name = xmlRpcStruct["name"].ToString();
                }
                if (((Hashtable)xmlRpcStruct).Contains("type"))
                {
                    storageStatic.storage_type = (StorageType)Enum.Parse(typeof(StorageType), xmlRpcStruct["type"].ToString(), true);
                }

                if (((Hashtable)xmlRpcStruct).Contains("class"))
                {
                    string  str = xmlRpcStruct["class"].ToString(); 
                    // The host's backup class, in any letter case, maps to ImportExport. Other
                    // class names are parsed case-insensitively as StorageDomainType, and an
                    // unknown name throws into the catch below.
                    if (str.ToLower() == "backup")
                    {
                        storageStatic.storage_domain_type = VdcDAL.StorageDomainType.ImportExport;
                    }
                    else
                    {
                        storageStatic.storage_domain_type = (VdcDAL.StorageDomainType)Enum.Parse(typeof(VdcDAL.StorageDomainType), str, true);
                    }
                    
                }


                if (((Hashtable)xmlRpcStruct).Contains("type"))
                {
                    storageStatic.storage_type = (StorageType)Enum.Parse(typeof(StorageType), xmlRpcStruct["type"].ToString(), true); 
                }
                // An UNKNOWN type gets no storage link. NFS links through remotePath, and every
                // other type links through vguuid.
                if (storageStatic.storage_type != StorageType.UNKNOWN)
                {
                    if (storageStatic.storage_type == StorageType.NFS)
                    {
                        if (((Hashtable)xmlRpcStruct).Contains("remotePath"))
                        {
                            string target = xmlRpcStruct["remotePath"].ToString();
                            // remotePath is looked up among stored connections. When none match, a
                            // new connection object carries the path with type NFS and storage
                            // stays unset. Otherwise the first match supplies both storage, as its
                            // id, and Connection.
                            List<storage_server_connections> conList = DbFacade.Instance.GetStorageServerConnectionByStorage(target);
                            if (conList.Count == 0)
                            {
                                storageStatic.Connection = new storage_server_connections();
                                storageStatic.Connection.connection = target;
                                storageStatic.Connection.storage_type = VdcDAL.StorageType.NFS;
                            }
                            else
                            {
                                storageStatic.storage = conList[0].id;
                                storageStatic.Connection = conList[0];
                            }

                        }
                    }
                    else
                    {
                        if (((Hashtable)xmlRpcStruct).Contains("vguuid"))
                        {
                            storageStatic.storage = xmlRpcStruct["vguuid"].ToString();
                        }
                    }
                }


                return storageStatic;
            }
            catch (Exception ex)
            {
                // Failures, including unparsable enum names and errors from the database lookup,
                // are logged with the raw struct and rethrown as IRSErrorException.
                QLogger.Instance.ErrorFormat("vdsBroker::BuildStorageStaticFromXmlRpcStruct::Failed building Storage static, xmlRpcStruct = {0}", xmlRpcStruct.ToString());
                IRSErrorException irsEx = new IRSErrorException(ex);
                QLogger.Instance.Error(irsEx);
                throw (irsEx);
            }
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected override Object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
}
