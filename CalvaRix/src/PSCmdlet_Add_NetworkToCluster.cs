/*
 * Add-NetworkToCluster cmdlet: it converts the cluster and network wrappers to backend objects and
 * runs AttachNetworkToVdsGroup. On success it writes a fresh copy of the cluster fetched by id
 * instead of the input object. The only parameter set is "object", and any other set does nothing.
 */
using System;
using System.Management.Automation;
using VdcFrontend;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcCommon.VdcAction;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Add, "NetworkToCluster", DefaultParameterSetName = "object")]
    public class PSCmdlet_Add_NetworkToCluster : PSClusterCmdlet
    {
        #region Fields
        private CLICluster _clusterObject;
        private CLINetwork _networkObject;
        #endregion
        
        #region Parameters

        /// <summary>
        /// Taken from the pipeline, so several clusters piped in each get the same network
        /// attached.
        /// </summary>
        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = false)]
        public CLICluster ClusterObject
        {
            get { return _clusterObject; }
            set { _clusterObject = value; }
        }

        [Parameter(Position = 1, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = false, ValueFromPipelineByPropertyName = false)]
        public CLINetwork NetworkObject
        {
            get { return _networkObject; }
            set { _networkObject = value; }
        }

        #endregion

        protected override String getErrorType()
        {
            return "UnableToAddCluster";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                //Cluster is represented by CLICluster object
                case "object":

                    // Both wrappers are converted to their backend forms before being sent with
                    // the action.
                    VdcReturnValueBase retVal = RunAction(VdcActionType.AttachNetworkToVdsGroup, new AttachNetworkToVdsGroupParameter(ClusterObject.ToVdcDALVdsGroupObject(), NetworkObject.ToVdcDALNetworkObject()));
                    if (retVal != null && retVal.Succeeded)
                        WriteClusterById(ClusterObject.ClusterID, true);                                     

                    break;
                //Other types of parameters sets
                default:
                    break;
            }
        }
    }
}
