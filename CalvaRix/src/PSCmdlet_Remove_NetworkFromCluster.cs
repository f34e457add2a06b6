/*
 * Remove-NetworkFromCluster cmdlet: it converts the cluster and network wrappers to backend
 * objects and runs DetachNetworkToVdsGroup. On success it writes the network object that was
 * passed in. Only the "object" parameter set does any work.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcFrontend;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcCommon.VdcAction;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Remove, "NetworkFromCluster", DefaultParameterSetName = "object")]
    public class PSCmdlet_Remove_NetworkFromCluster : PSClusterCmdlet
    {
        #region Fields
        private CLICluster _clusterObject;
        private CLINetwork _networkObject;
        #endregion
        //------------Parameters------------
        #region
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
                case "object":

                    // The detach action takes the same AttachNetworkToVdsGroupParameter type as
                    // the attach cmdlet, with the cluster first and the network second.
                    VdcReturnValueBase retVal = RunAction(VdcActionType.DetachNetworkToVdsGroup, new AttachNetworkToVdsGroupParameter(ClusterObject.ToVdcDALVdsGroupObject(), NetworkObject.ToVdcDALNetworkObject()));
                    if (retVal != null && retVal.Succeeded)
                        WriteObject(NetworkObject);

                    break;

                default:
                    break;
            }
        }
    }
}
