/*
 * Creates an empty data center. A new storage_pool is built with an empty id, Uninitialized
 * status, and the supplied name, description, storage type and compatibility version, then
 * submitted as the AddEmptyStoragePool action. On success, the action's return value is cast to
 * the new pool's Guid and that data center is written to the pipeline. Only the details parameter
 * set is accepted.
 */
using System;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using static CalvaRix.Infrastructure.Providers;
using VdcUtils;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Add, "DataCenter",DefaultParameterSetName="details")]
    public class PSCmdlet_Add_Data_Center : PSStorage
    {
        /// <summary>
        /// Backing store for DataCenterType; the string parameter is parsed into this enum value
        /// when it binds.
        /// </summary>
        private StorageType _DataCenterType;

        #region Parameters
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center name")]
        public string Name { get; set; }

        [ValidateEnumMemeber(typeof(StorageType), "DataCenterType", "UNKNOWN")]
        [Parameter(Position = 1, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center type")]
        public string DataCenterType
        {
            get
            {
                return _DataCenterType.ToString();
            }
            set
            {
                // Enum.Parse is called without ignoreCase, so the name must match a StorageType
                // member exactly; any other string throws ArgumentException.
                _DataCenterType = (StorageType)Enum.Parse(typeof(StorageType), value);
            }
        }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center description")]
        public string Description { get; set; }

        [ValidateNotNull]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "DataCnter Compatibility Version.")]
        public CLICompatibilityVersion CompatibilityVersion { get; set; }

        #endregion

        protected override string getErrorType()
        {
            return "UnableToAddDataCenter";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    break;
                default: ThrowErrorInvalidParameterSet(); return;
            }

            // id is left as Guid.Empty, so the new pool's id is taken from ActionReturnValue
            // rather than from this object.
            var result = RunAction(VdcActionType.AddEmptyStoragePool, new StoragePoolManagementParameter(new storage_pool()
            {
                id = Guid.Empty,
                description = Description,
                name = Name,
                storage_pool_type = _DataCenterType,
                status = StoragePoolStatus.Uninitialized,
                compatibility_version = CompatibilityVersion.ToVersion(),
            }));

            if (result != null && result.Succeeded)
            {
                WriteDataCenter((Guid)result.ActionReturnValue, true);
            }
        }
    }
}
