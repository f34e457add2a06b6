/*
 * Fetches the pool-level info for one storage pool through the IRS proxy and returns it as a
 * KeyValuePair of a storage_pool and its storage_domains. After the reply is handled,
 * ParseStoragePoolInfoResult fills in the pool's type and name, and the pool id is taken from the
 * parameters. ParseStorageDomainList then builds one domain per entry of the domain map and ranks
 * each domain against the master_uuid value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XmlRpcStoragePoolInfo = CookComputing.XmlRpc.XmlRpcStruct;
using XmlRpcStorageDomainInfo = CookComputing.XmlRpc.XmlRpcStruct;

using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon;
using VdcCommon.AsyncTasks;
using VdcCommon.VDSCommands;
using CookComputing.XmlRpc;
using XmlRpcParams = CookComputing.XmlRpc.XmlRpcStruct;

namespace VdsBroker
{
    internal class GetStoragePoolInfoVDSCommand : IrsBrokerCommand{
        private StoragePoolInfoReturnForXmlRpc _result;
        

        internal GetStoragePoolInfoVDSCommand(GetStoragePoolInfoVDSCommandParameters parameters)
                : base(parameters)
        {
        }

        private GetStoragePoolInfoVDSCommandParameters SetParameters
        {
            get
            {
                return Parameters as GetStoragePoolInfoVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            _result = IrsProxy.getStoragePoolInfo(SetParameters.StoragePoolId.ToString());
            ProceedProxyReturnValue();

            storage_pool spData = ParseStoragePoolInfoResult(_result.mStoragePoolInfo);
           Guid masterId = Guid.Empty;
            // When master_uuid is absent, masterId stays Guid.Empty, and every domain's type
            // becomes Unknown below.
            if (_result.mStoragePoolInfo.ContainsKey("master_uuid"))
                {masterId = new Guid(_result.mStoragePoolInfo["master_uuid"].ToString());}
            // The pool's id comes from the request, because the parser fills in only the type and
            // the name.
            spData.id = SetParameters.StoragePoolId;
            List<storage_domains> sdList = ParseStorageDomainList(_result.mDomainsList, masterId);

            var StoragePoolInfo = new KeyValuePair<storage_pool, List<storage_domains>>(spData, sdList);
            ReturnValue = StoragePoolInfo;
        }

        private List<storage_domains> ParseStorageDomainList(XmlRpcStruct xmlRpcStruct, Guid masterId)
        {
            List<storage_domains> storageDomainsList = new List<storage_domains>(xmlRpcStruct.Count);

            // Each key of the domain map is a domain GUID string whose value is that domain's own
            // struct; a value that is not an XmlRpcStruct makes the cast throw.
            foreach (string domainGuid in xmlRpcStruct.Keys)
            {
                var sd = GetStorageDomainStatsVDSCommand.BuildStorageDynamicFromXmlRpcStruct((XmlRpcStorageDomainInfo)xmlRpcStruct[domainGuid]);
                sd.storage_pool_id = new Nullable<Guid>(SetParameters.StoragePoolId);
                sd.id = new Guid(domainGuid);

                // Example: with masterId M and domains M and D, M becomes Master and D becomes
                // Data; with masterId empty, both become Unknown.
                if (masterId != Guid.Empty && sd.id == masterId)
                {
                    sd.storage_domain_type = StorageDomainType.Master;
                }
                else if (masterId != Guid.Empty)
                {
                    sd.storage_domain_type = StorageDomainType.Data;
                }
                else
                {
                    sd.storage_domain_type = StorageDomainType.Unknown;
                }

                storageDomainsList.Add(sd);
            }

            return storageDomainsList;
        }

        private storage_pool ParseStoragePoolInfoResult(XmlRpcStruct xmlRpcStruct)
        {
            try
            {
                var spData = new storage_pool();

                // A missing key leaves the storage_pool default in place.
                if (xmlRpcStruct.Contains("type"))
                {
                    // Parsing ignores case; a name that matches no StorageType member throws, and
                    // the catch below logs it and rethrows it wrapped in IRSErrorException.
                    spData.storage_pool_type = (StorageType)Enum.Parse(typeof(StorageType), xmlRpcStruct["type"].ToString(), true);
                }

                if (xmlRpcStruct.Contains("name"))
                {
                    spData.name = xmlRpcStruct["name"].ToString();
                }

                return spData;
            }
            catch (Exception ex)
            {
                QLogger.Instance.ErrorFormat("irsBroker::BuildStorageDynamicFromXmlRpcStruct::Failed building Storage dynamic, xmlRpcStruct = {0}", xmlRpcStruct.ToString());
                IRSErrorException irsException = new IRSErrorException(ex);
                QLogger.Instance.Error(irsException);
                throw irsException;
            }
        }

        /// <summary>
        /// Exposes the status of the last getStoragePoolInfo reply; _result is null until the
        /// execute step has run.
        /// </summary>
        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }
    }
}
