/*
 * Lists the cluster compatibility versions for one cluster or for one data center, and writes each
 * one as a CLICompatibilityVersion. QProcessRecord picks the path from the parameter set name. The
 * cluster path calls the base query by cluster id. The data-center path calls the base lookup that
 * reads from DataProvider. Both paths pass true for ThrowErrorOnFailure, so a missing or empty
 * version list raises an ObjectNotFound error instead of quietly writing nothing.
 */
using System;
using System.Collections.Generic;
using VdcDAL;
using System.Management.Automation;
using VdcCommon.VdcQueries;
using VdcFrontend;
using UI.Common;
using CalvaRix.Extentions.Validation.General;
using static CalvaRix.Infrastructure.Providers;

namespace CalvaRix
{
    /// <summary>
    /// Both parameters are optional, so running the cmdlet with no arguments falls into the default
    /// ClusterId set with ClusterId left null.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "ClusterCompatibilityVersions", DefaultParameterSetName = "ClusterId")]
    public class PSCmdlet_Get_ClusterCompatibilityVersions : PSClusterCmdlet
    {
        [Parameter(ParameterSetName = "ClusterId", Mandatory = false, ValueFromPipelineByPropertyName = true, ValueFromPipeline = true, Position = 0, HelpMessage = "Cluster id")]
        [ValidateClusterId]
        public int? ClusterId { get; set; }

        [Parameter(ParameterSetName = "DataCenterId", Mandatory = false, ValueFromPipelineByPropertyName = true, ValueFromPipeline = true, Position = 0, HelpMessage = "DataCenterId id")]
        [ValidateDataCenterId]
        [ValidateNotNullOrEmpty]
        public Guid? DataCenterId { get; set; }

        protected override string getErrorType()
        {
            return "UnableToGet_CompatibilityVersions";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "ClusterId":
                    // ClusterId may be null here, and the query is then sent without a cluster id.
                    WriteClusterCompatibilityVersions(ClusterId, true);
                    break;
                case "DataCenterId":
                    WriteClusterCompatibilityVersions(DataCenterId, true);
                    break;
                default:
                    // Falls back to the cluster-id overload when no parameter set matches.
                    WriteClusterCompatibilityVersions(ClusterId, true);
                    break;
            }
        }


        /// <summary>
        /// QProcessRecord passes true here, so a lookup failure raises its error inside the base
        /// method before the loop is reached.
        /// </summary>
        private void WriteClusterCompatibilityVersions(int? ClusterId, bool ThrowErrorOnFailure)
        {
            List<Version> compatibilityVersions = GetClusterCompatibilityVersions(ClusterId, ThrowErrorOnFailure);
            // A null result, possible when no error is thrown, is treated as no versions, so
            // nothing is written.
            foreach (Version version in compatibilityVersions ?? new List<Version>())
                WriteObject(new CLICompatibilityVersion(version));
            return;
        }

        /// <summary>
        /// C# picks this overload at compile time because the argument's static type is Guid?, not
        /// because of its value.
        /// </summary>
        private void WriteClusterCompatibilityVersions(Guid? DataCenterId, bool ThrowErrorOnFailure)
        {
            List<Version> compatibilityVersions = GetClusterCompatibilityVersions(DataCenterId, ThrowErrorOnFailure);
            foreach (Version version in compatibilityVersions ?? new List<Version>())
                WriteObject(new CLICompatibilityVersion(version));
            return;
        }

    }
}
