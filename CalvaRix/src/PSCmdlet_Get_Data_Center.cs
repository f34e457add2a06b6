/*
 * Lists data centers. A data center id writes that one pool through WriteStoragePoolById, and a
 * storage domain id goes through WriteStoragePoolByStorageDomainId. With neither parameter, the
 * default details set writes every pool from GetAllStoragePools wrapped in CLIDataCenter.
 */
using System;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using VdcUtils;
using VdcCommon.VdcQueries;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get, "DataCenter", DefaultParameterSetName = "details")]
    public class PSCmdlet_Get_Data_Center : PSStorage
    {
        #region Parameters

        [ValidateNotNull]
        [Parameter(Position = 0, ParameterSetName = "DataCenterId", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id")]
        public Guid DataCenterId { get; set; }

        [ValidateNotNull]
        [Parameter(Position = 1, ParameterSetName = "StorageDomainId", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage domain id")]
        public Guid StorageDomainId { get; set; }

        #endregion

        protected override string getErrorType()
        {
            return "UnableToInitDataCenter";
        }

        protected override void QProcessRecord()
        {

            switch (ParameterSetName)
            {
                case "DataCenterId": WriteStoragePoolById(DataCenterId, true); break;
                case "StorageDomainId": WriteStoragePoolByStorageDomainId(StorageDomainId, true); break;
                // Reached through the details set, which binds no parameters, so a call with no
                // arguments lists all pools; each pool is written as a separate pipeline object.
                default:
                    {
                        foreach (var stg in GetAllStoragePools())
                        {
                            WriteObject(new CLIDataCenter(stg));
                        }
                    }
                    break;
            }
        }
    }
}
