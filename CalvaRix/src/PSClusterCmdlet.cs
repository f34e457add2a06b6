/*
 * Base class for cluster cmdlets that supplies lookups shared by the derived cmdlets. Each cluster
 * lookup runs a backend query and wraps the VDSGroup it returns in a CLICluster. On failure the
 * ThrowErrorOnFailure flag decides whether the failure is reported through ThrowError or null is
 * returned to the caller. Compatibility versions come either from a backend query keyed by cluster
 * id or from DataProvider keyed by data center id, and in both an empty list counts as a failure.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using VdcFrontend;
using VdcCommon.VdcQueries;
using VdcDAL;
using UI.Common;

namespace CalvaRix
{
    public abstract class PSClusterCmdlet : PSCmdlet
    {
        //-------------------Protected methods--------------------

        #region Protected methods
        protected CLICluster GetClusterById(int clusterId, bool ThrowErrorOnFailure)
        {
            // A null return, a failed query or a null result all count as "not found".
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVdsGroupById,new GetVdsGroupByIdParameters(clusterId));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return new CLICluster((VDSGroup)retVal.ReturnValue);
            }
            
            // When ThrowErrorOnFailure is false, null comes back, so such callers must check for
            // null.
            if (ThrowErrorOnFailure)
            {
                ThrowError(string.Format("Cannot find cluster with id {0}.", clusterId), ErrorCategory.ObjectNotFound);
            }
            return null;
        }

        protected CLICluster GetClusterByName(string clusterName, bool ThrowErrorOnFailure)
        {
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetVdsGroupByName, new GetVdsGroupByNameParameters(clusterName));

            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null)
            {
                return new CLICluster((VDSGroup)retVal.ReturnValue);
            }

            if (ThrowErrorOnFailure)
            {
                ThrowError(string.Format("Cannot find cluster with name {0}.", clusterName), ErrorCategory.ObjectNotFound);
            }
            return null;
        }

        /// <summary>
        /// Writes nothing to the pipeline when the lookup fails with the flag off.
        /// </summary>
        protected void WriteClusterById(int clusterId, bool ThrowErrorOnFailure)
        {

            CLICluster cluster = GetClusterById(clusterId, ThrowErrorOnFailure);
            if (cluster != null)
            {
                WriteObject(cluster);
            }
        }

        protected List<Version> GetClusterCompatibilityVersions(int? ClusterId, bool ThrowErrorOnFailure)
        {
            // A null ClusterId is passed through as a null VdsGroupId rather than being rejected
            // here.
            VdcQueryReturnValue retVal = Frontend.RunQuery(VdcQueryType.GetAvailableClusterVersions, new VdcCommon.VdcQueries.GetAvailableClusterVersionsParameters() { VdsGroupId = ClusterId });

            // An empty version list is treated the same as a failed query.
            if (retVal != null && retVal.Succeeded && retVal.ReturnValue != null && ((List<Version>)retVal.ReturnValue).Count > 0)
            {
                return (List<Version>)retVal.ReturnValue;
            }
            
            if (ThrowErrorOnFailure)
            {
                if(ClusterId.HasValue)
                    ThrowError(string.Format("Cannot find any cluster Compatibility Version for cluster with id {0}.", ClusterId.Value), ErrorCategory.ObjectNotFound);
                else
                    ThrowError(string.Format("Cannot find any cluster Compatibility Version."), ErrorCategory.ObjectNotFound);
            }
            return null;
        }

        /// <summary>
        /// A bare null argument would be ambiguous between this overload and the int? one, so
        /// callers must pass a typed Guid? value.
        /// </summary>
        protected List<Version> GetClusterCompatibilityVersions(Guid? DataCenterId, bool ThrowErrorOnFailure)
        {
            List<Version> retVal = DataProvider.GetClusterVersions(DataCenterId);

            if (retVal != null && retVal.Count > 0)
            {
                return retVal;
            }

            if (ThrowErrorOnFailure)
            {
                if (DataCenterId.HasValue)
                    ThrowError(string.Format("Cannot find any cluster Compatibility Version for DataCenter with id {0}.", DataCenterId.Value), ErrorCategory.ObjectNotFound);
                else
                    ThrowError(string.Format("Cannot find any cluster Compatibility Version."), ErrorCategory.ObjectNotFound);
            }
            return null;
        } 

        #endregion
    }
}
