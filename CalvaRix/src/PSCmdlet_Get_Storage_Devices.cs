/*
 * Lists the storage devices (LUNs) a host reports, optionally filtered by storage type.
 * QProcessRecord hands the "details" set to SearchVgs. SearchVgs runs the GetDeviceList query with
 * HostId and StorageType and wraps each LUNs entry as a CLIStorageDevice.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using VdcDAL;
using VdcCommon.VdcQueries;
using VdcCommon.Interfaces;
using VdcFrontend;

namespace CalvaRix
{
    /// <summary>
    /// Search utility for Storage Devices
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "StorageDevices", DefaultParameterSetName="details")]
    public class PSCmdlet_Get_Storage_Devices : PSStorage
    {

        #region Public Properties
        [ValidateHostId]
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Host Id")]
        public int HostId { get; set; }

        /// <summary>
        /// When StorageType is not bound, it keeps the enum's default value, and that value is
        /// still sent to the query.
        /// </summary>
        private StorageType _storageType;
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Storage Type")]
        public StorageType StorageType
        {
            get
            {
                return _storageType;
            }
            set
            {
                _storageType = value;
            }
        }
        #endregion
        #region PSCmdlet Members
        protected override string getErrorType()
        {
            return "UnableToGetStorageDevices";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    SearchVgs();
                    break;
                default:
                    // Other set names return silently, without the invalid-set error that the
                    // connection cmdlets raise.
                    return;

            }
        }
        #endregion

        #region Private Methods
        private void SearchVgs()
        {
            VdcQueryReturnValue search_result = Frontend.RunQuery(VdcQueryType.GetDeviceList, new GetDeviceListQueryParameters(HostId, StorageType));
            // The result counts only if it and its return value are non-null; the return value is
            // then cast to List<LUNs>.
            if ((search_result != null) && (search_result.ReturnValue != null))
            {
                foreach (LUNs dev in (List<LUNs>)search_result.ReturnValue)
                    WriteObject(new CLIStorageDevice(dev));
            }
        }
        #endregion
    }
}
