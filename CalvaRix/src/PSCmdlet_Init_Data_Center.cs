/*
 * Initializes a data center with its storage domains, or recovers it when ForceReInitialize is
 * given. The data center is first fetched by id. Then either AddStoragePoolWithStorages runs with
 * the fetched pool and the full domain id list, or RecoveryStoragePool runs with the data center
 * id and a single domain id. Each helper returns true only for a non-null, successful action
 * result, and on true the data center is written again.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using VdcUtils;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet("Init", "DataCenter", DefaultParameterSetName = "details")]
     public class PSCmdlet_Init_Data_Center :PSStorage
    {
        #region Parameters

        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        public Guid DataCenterId { get; set; }

        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage domain list")]
        public List<Guid> StorageDomainIdList { get; set; }

        [Parameter(Mandatory = false, HelpMessage = "Storage domain list")]
        public SwitchParameter ForceReInitialize { get; set; }

        #endregion

        protected override string getErrorType()
        {
            return "UnableToInitDataCenter";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details": break;
                default: ThrowErrorInvalidParameterSet(); return;
            }

            bool result;

            // GetDataCenterById runs in both branches, so the pool is looked up before either
            // action is attempted.
            if (ForceReInitialize.IsPresent)
            {
                result = RecoveryStoragePool(GetDataCenterById(DataCenterId, true));
            }
            else
            {
                result = AddStoragePoolWithStorages(GetDataCenterById(DataCenterId, true));
            }

            if (result)
            {
                WriteDataCenter(DataCenterId, true);
            }
        }

        private bool RecoveryStoragePool(storage_pool storage_pool)
        {
            // Recovery takes exactly one domain: a missing list fails this check, and so does a
            // list of two ids.
            if (StorageDomainIdList == null || StorageDomainIdList.Count != 1)
            {
                ThrowError("Invalid amount of [StorageDomainIds], only one storage domain id has to be specified!", ErrorCategory.InvalidArgument);
            }

            VdcReturnValueBase returnValue = RunAction(VdcActionType.RecoveryStoragePool,
                new RecoveryStoragePoolParameters(DataCenterId, StorageDomainIdList[0]));

            return returnValue != null && returnValue.Succeeded;
        }

        private bool AddStoragePoolWithStorages(storage_pool storage_pool)
        {
            // Sends the pool object as fetched, together with every id in StorageDomainIdList.
            VdcReturnValueBase returnValue = RunAction(VdcActionType.AddStoragePoolWithStorages,
                new StoragePoolWithStoragesParameter(storage_pool, StorageDomainIdList));

            return returnValue != null && returnValue.Succeeded;
        }
    }
}
