/*
 * Updates a cluster from a CLICluster object that is passed in or piped, then writes the cluster
 * again as read back from the server by its id. The object is converted with
 * ToVdcDALVdsGroupObject and sent with the UpdateVdsGroup action. A failed action writes nothing.
 * A failed read-back raises an ObjectNotFound error through the base class.
 */
using System;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcFrontend;
using VdcDAL;
using System.Management.Automation;
using CalvaRix.Extentions.Validation.General;
using static CalvaRix.Infrastructure.Providers;

namespace CalvaRix
{
    [Cmdlet(VerbsData.Update, "Cluster", DefaultParameterSetName = "Object")]
    public class PSCmdlet_Update_Cluster : PSClusterCmdlet
    {
        #region Fields
        private CLICluster clusterObject;
        #endregion
        #region Parameters 

        [Parameter(ParameterSetName = "Object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        [ValidateNotNullOrEmpty]
        public CLICluster ClusterObject
        {
            get { return clusterObject; }
            set { clusterObject = value; }
        }

        #endregion

        protected override string getErrorType()
        {
            return "UnableToUpdateCluster";
        }

        /// <summary>
        /// Name, description and CPU are all validated before the update; if any fails the cluster
        /// is not sent and nothing is written.
        /// </summary>
        protected override void QProcessRecord()
        {
            // Validate Cluster Object
            if (
            CalvaRix.Extentions.Validation.General.Validator.ValidateName(ClusterObject.Name, 40, "Name", NAME_REGEX_VALIDATOR)    &&
            CalvaRix.Extentions.Validation.General.Validator.ValidateDescription(ClusterObject.Description, 40, "Description") &&
            CalvaRix.Extentions.Validation.General.Validator.ValidateCpu(ClusterObject.CpuName, ClusterObject.CompatibilityVersion, true)
            )
            {
                VdcReturnValueBase retVal;
                switch (ParameterSetName)
                {
                    // Update Cluster by cluster object
                    case "Object":
                        retVal = RunAction(VdcActionType.UpdateVdsGroup, new VdsGroupOperationParameters(ClusterObject.ToVdcDALVdsGroupObject()));
                        // Only the action's success flag is used from its result; the cluster is
                        // then fetched again by ClusterID, so the written object shows the
                        // server's state rather than the input object.
                        if (retVal != null && retVal.Succeeded)
                            WriteClusterById(ClusterObject.ClusterID, true);
                        break;

                    // Any parameter set name other than Object gets an invalid parameter set
                    // error, and no update is sent.
                    default:
                        ThrowErrorInvalidParameterSet();
                        break;
                }
            }
        }//QProcessRecord
    }
}
