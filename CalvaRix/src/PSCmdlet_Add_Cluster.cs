/*
 * Add-Cluster cmdlet: it checks the CPU name against the requested compatibility version, builds a
 * VDSGroup from the bound parameters and runs AddVdsGroup. On success it reads the new cluster
 * back by name and writes it to the pipeline. When the CPU check fails, nothing is sent to the
 * backend.
 */
using System;
using System.Management.Automation;
using VdcFrontend;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcCommon.VdcAction;
using CalvaRix.Extentions.Validation.General;
using static CalvaRix.Infrastructure.Providers;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Add, "Cluster", DefaultParameterSetName = "details")]
    public class PSCmdlet_Add_Cluster : PSClusterCmdlet
    {
        #region Fields
        private string _vdsGroupName;
        private string _vdsGroupDescription;
        private string _cpuName;
        /// <summary>
        /// Default used when MaxMemoryOverCommit is not supplied; the validation attribute runs
        /// only on values that are actually bound.
        /// </summary>
        private int _MaxMemoryOverCommit = 100;
        #endregion
        #region Parameters
        /// <summary>
        /// The name must be 1 to 40 characters of letters, digits, dot, hyphen or underscore, e.g.
        /// "prod_01" passes and "prod 01" fails.
        /// </summary>
        [Parameter(ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        [ValidateLength(1, 40)]
        [ValidatePattern("^[a-zA-Z\\d.\\-_]*$")]
        public string ClusterName
        {
            get { return _vdsGroupName; }
            set { _vdsGroupName = value; }
        }

        /// <summary>
        /// Mandatory, yet an empty Guid is still accepted and simply leaves the storage pool unset.
        /// </summary>
        [Parameter(ParameterSetName = "details", Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Data Center Id", Position = 1)]
        public Guid DataCenterId { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 2)]
        [ValidateNotNullOrEmpty]
        public string ClusterCpuName
        {
            get { return _cpuName; }
            set { _cpuName = value; }
        }

        [Parameter(ParameterSetName = "details", ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        [ValidateLength(1, 40)]
        [ValidatePattern("^[a-zA-Z\\d.\\-_]*$")]
        public string ClusterDescription
        {
            get { return _vdsGroupDescription; }
            set { _vdsGroupDescription = value; }
        }

        /// <summary>
        /// Optional values not given stay at their defaults: the first enum value here and 0 for
        /// the integers below.
        /// </summary>
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Selection Algorithm")]
        public HostSelectionAlgorithm SelectionAlgorithm { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "High Utilization")]
        public int HighUtilization { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Low Utilization")]
        public int LowUtilization { get; set; }

        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Cpu Over Commit Duration In Minutes")]
        public int CpuOverCommitDurationInMinutes { get; set; }

        /// <summary>
        /// No ParameterSetName, so this parameter belongs to every parameter set.
        /// </summary>
        [ValidateMaxMemoryOverCommitValue]
        [Parameter(Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "Max Memeory Over Commit.")]
        public int MaxMemoryOverCommit 
        {
            get { return _MaxMemoryOverCommit; }
            set { _MaxMemoryOverCommit = value; } 
        }

        /// <summary>
        /// Mandatory in all sets; it feeds both the CPU check and the cluster's
        /// compatibility_version.
        /// </summary>
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true, HelpMessage = "Cluster Compatibility Version.")]
        [ValidateNotNull]
        public CLICompatibilityVersion CompatibilityVersion { get; set; }

        #endregion
       
        protected override string getErrorType()
        {
            return "UnableToAddCluster";           
        }

        protected override void QProcessRecord()
        {
            //Parameters validation is being done inside the function
            CreateNewCluster();
        }

        /// <summary>
        /// The name, description and CPU fields share backing fields with ClusterName,
        /// ClusterDescription and ClusterCpuName.
        /// </summary>
        private void CreateNewCluster()
        {
            // Verifying Cpu exists
            if (Validator.ValidateCpu(ClusterCpuName, CompatibilityVersion, true))
            {
                //create new cluster
                VDSGroup newVdsGroup = new VDSGroup(
                       _vdsGroupName, _vdsGroupDescription, _cpuName)
                {
                    selection_algorithm = (VdsSelectionAlgorithm)SelectionAlgorithm,
                    high_utilization = HighUtilization,
                    low_utilization = LowUtilization,
                    cpu_over_commit_duration_minutes = CpuOverCommitDurationInMinutes,
                    max_vds_memory_over_commit = MaxMemoryOverCommit,
                    compatibility_version = CompatibilityVersion.ToVersion()
                };

                // storage_pool_id is assigned only for a non-empty id; otherwise the VDSGroup
                // default stays.
                if (DataCenterId != Guid.Empty)
                    newVdsGroup.storage_pool_id = DataCenterId;
                VdcReturnValueBase retVal = RunAction(VdcActionType.AddVdsGroup, new VdsGroupOperationParameters(newVdsGroup));

                // Reads the cluster back by name with errors on, so the output reflects what the
                // backend stored rather than the local object.
                if(retVal!=null && retVal.Succeeded)
                   WriteObject(GetClusterByName(ClusterName, true));
               
            }
        }
    }
}
