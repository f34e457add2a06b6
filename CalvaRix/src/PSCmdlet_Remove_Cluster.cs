/*
 * Remove-Cluster cmdlet: it resolves the target cluster from an object, a name or an id into
 * ClusterObject, then runs RemoveVdsGroup with that cluster's id. When removal succeeds it writes
 * the removed cluster to the pipeline. Name and id lookups report a missing cluster as an error.
 */
using System.Collections.Generic;
using VdcDAL;
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Remove, "Cluster", DefaultParameterSetName = "details")]
    public class PSCmdlet_Remove_Cluster : PSClusterCmdlet
    {
        #region Parameters
        [Parameter(ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        [ValidateNotNull]
        public CLICluster ClusterObject { get; set; }

        [Parameter(ParameterSetName = "id", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        public int ClusterId { get; set; }

        [Parameter(ParameterSetName = "name", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public string ClusterName { get; set; }
        #endregion

        protected override string getErrorType()
        {
            return "UnableToRemoveCluster"; ;
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                // An object passed in is used as-is, with no backend lookup.
                case "object":
                    break;

                case "name":
                    // Lookups pass true so a missing cluster is reported rather than continuing
                    // with a null object.
                    ClusterObject = GetClusterByName(ClusterName, true);
                    break;

                case "id":
                    ClusterObject = GetClusterById(ClusterId, true);
                    break;

                default:
                    // Returns so that no removal runs for an unrecognised parameter set.
                    ThrowErrorInvalidParameterSet();
                    return;
            }
            VdcReturnValueBase retVal = RunAction(VdcActionType.RemoveVdsGroup, new VdsGroupParametersBase(ClusterObject.ClusterID));
            if (retVal != null && retVal.Succeeded)
                WriteObject(ClusterObject);

        }
    }
}
