/*
 * Updates a data center from a piped CLIDataCenter. A storage_pool is rebuilt from the object's
 * fields and run as UpdateStoragePool. On success, the data center is written again by the id
 * parsed from the object.
 */
using System;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using static CalvaRix.Infrastructure.Providers;
using VdcUtils;
using VdcCommon.VdcAction;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsData.Update, "DataCenter", DefaultParameterSetName = "object")]
    public class PSCmdlet_Update_Data_Center :PSStorage
    {
        #region Parameters
        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center object")]
        public CLIDataCenter DataCenterObject { get; set; }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToUpdateDataCenter";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                case "object":
                    break;
                default: ThrowErrorInvalidParameterSet(); return;
            }


            // Status is parsed with ignoreCase set to true, so a string that differs from a
            // StoragePoolStatus name only in letter case still parses; a name outside the enum
            // throws ArgumentException. The id string goes through the Guid constructor, which
            // throws FormatException on bad text.
            VdcReturnValueBase returnValue = RunAction(VdcActionType.UpdateStoragePool, 
                new StoragePoolManagementParameter(new storage_pool()
            {
                description = DataCenterObject.Description,
                id = new Guid(DataCenterObject.DataCenterId),
                name = DataCenterObject.Name,
                storage_pool_type = DataCenterObject.Type,
                status = (StoragePoolStatus) Enum.Parse(typeof(StoragePoolStatus),DataCenterObject.Status, true),
                compatibility_version = DataCenterObject.CompatibilityVersion.ToVersion()
            }) );
            
            if (returnValue != null && returnValue.Succeeded)
            {
                WriteDataCenter(new Guid(DataCenterObject.DataCenterId), true);
            }
        }
    }
}
