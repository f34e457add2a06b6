/*
 * Lists the volume groups a host sees and presents each as a storage domain. The "details" set
 * calls SearchVgs, which runs the GetVgList query for HostId. Every returned storage_domains entry
 * is written as a CLIStorageDomain.
 */
using System.Collections.Generic;
using System.Management.Automation;
using VdcDAL;
using VdcCommon.VdcQueries;
using VdcCommon.Interfaces;
using VdcFrontend;
using CalvaRix.Extentions.Validation.General;

namespace CalvaRix
{
    /// <summary>
    /// Search utility for Volume Groups
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "StorageVolumeGroups", DefaultParameterSetName="details")]
    public class PSCmdlet_Get_Storage_VGs : PSStorage
    {

        #region Public Properties
        [ValidateHostId]
        [Parameter(Position = 0, ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Host Id")]
        public int HostId { get; set; }
        #endregion


        #region PSCmdlet Members
        protected override string getErrorType()
        {
            return "UnableToSelectVG";
        }

        protected override void QProcessRecord()
        {
            // Only the details set does any work; any other set name produces neither output nor
            // an error.
            switch (ParameterSetName)
            {
                case "details":
                    SearchVgs();
                    break;
            }
        }
        #endregion

        #region Private Methods
        private void SearchVgs()
        {
            VdcQueryReturnValue search_result = Frontend.RunQuery(VdcQueryType.GetVgList, new VdsIdParametersBase(HostId));
            // A null result or return value writes nothing; otherwise the value is cast to
            // List<storage_domains>.
            if ((search_result != null) && (search_result.ReturnValue != null))
            {
                foreach (storage_domains dom in (List<storage_domains>)search_result.ReturnValue)
                WriteObject(new CLIStorageDomain(dom));
            }
        }
        #endregion
    }
}
