/*
 * Fetches runtime statistics for one storage domain and builds a storage_domains object holding
 * its status and its free and used size in whole GB. ExecuteVdsBrokerCommand stores the reply in
 * _result for the ReturnStatus override and processes the status. It then builds the object from
 * mStorageStats and sets its id from the parameters, since the builder does not set it.
 * BuildStorageDynamicFromXmlRpcStruct is internal static so it can be reused elsewhere.
 */
using System;
using System.Collections;
using CookComputing.XmlRpc;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;
namespace VdsBroker
{
    class GetStorageDomainStatsVDSCommand : VdsBrokerCommand
    {
        private OneStorageDomainStatsReturnForXmlRpc _result;
        internal GetStorageDomainStatsVDSCommand(GetStorageDomainStatsVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private GetStorageDomainStatsVDSCommandParameters GetParameters
        {
            get { return Parameters as GetStorageDomainStatsVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
                _result = Broker.getStorageDomainStats(GetParameters.StorageDomainId.ToString());
                ProceedProxyReturnValue(); 
                storage_domains storageDynamic = BuildStorageDynamicFromXmlRpcStruct(_result.mStorageStats);
                storageDynamic.id = GetParameters.StorageDomainId;
                ReturnValue = storageDynamic;
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        internal static storage_domains BuildStorageDynamicFromXmlRpcStruct(XmlRpcStruct xmlRpcStruct)
        {
            try
            {
                storage_domains storageDomain = new storage_domains();
                if (((Hashtable)xmlRpcStruct).Contains("status"))
                {
                    // The host's Attached status, matched case-sensitively, maps to InActive. Any
                    // other string is parsed case-insensitively by name, and a name that matches
                    // no StorageDomainStatus member makes Enum.Parse throw into the catch below.
                    switch (xmlRpcStruct["status"].ToString())
                    {
                        case("Attached"):
                            storageDomain.status = StorageDomainStatus.InActive;
                            break;
                        default:
                            storageDomain.status = (StorageDomainStatus)Enum.Parse(typeof(StorageDomainStatus), xmlRpcStruct["status"].ToString(), true); 
                            break;
                    }
                }
                long? diskFree = IrsBrokerCommand.AssignLongValue(xmlRpcStruct, "diskfree");
                if (diskFree.HasValue)
                {
                    storageDomain.available_disk_size = (int)(diskFree.Value / GB);
                }

                long? diskTotal = IrsBrokerCommand.AssignLongValue(xmlRpcStruct, "disktotal");
                if (diskTotal.HasValue)
                {
                    // Used size is set only when both values are known, as whole GB total minus
                    // whole GB free. With disktotal equal to 100 GB and diskfree equal to 30 GB,
                    // used_disk_size is 70.
                    if (storageDomain.available_disk_size.HasValue)
                    {

                        storageDomain.used_disk_size = (int)(diskTotal.Value / GB) - storageDomain.available_disk_size.Value;
                    }
                }
                return storageDomain;

            }
            catch (Exception ex)
            {
                // Any failure is logged with the raw struct and rethrown wrapped in
                // VDSErrorException, so callers see a single exception type.
                QLogger.Instance.ErrorFormat("vdsBroker::BuildStorageDynamicFromXmlRpcStruct::Failed building Storage dynamic, xmlRpcStruct = {0}", xmlRpcStruct.ToString());
                VDSErrorException vdsEx = new VDSErrorException(ex);
                QLogger.Instance.Error(vdsEx);
                throw (vdsEx);
            }
        }

        protected override Object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
}
