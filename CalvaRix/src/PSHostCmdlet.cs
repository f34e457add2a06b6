/*
 * Shared helpers for host cmdlets, built on Frontend queries and actions. They fetch hosts and
 * clusters by id or name, wrap them as CLIHost or CLICluster, write them to the pipeline, update a
 * host and check its fencing settings. Most lookups take ThrowErrorOnFailure: when true, a missing
 * result is reported through the inherited error helpers; when false, null or false is simply
 * returned. The GetCli and Write helpers call the plain getters with the same flag, so a failed
 * lookup is handled there before any wrapping happens.
 */
using System;
using System.Linq;
using System.Management.Automation;

using VdcDAL;

using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;

using VdcFrontend;

using UI.Common;

using CalvaRix.Extentions.Validation.General;
using CalvaRix.Infrastructure;

namespace CalvaRix
{
    public abstract class PSHostCmdlet : PSCmdlet
    {
        /// <summary>
        /// Reads the comma-separated list of supported fence agents for the cluster version,
        /// sending a null Version when no version is given. The value must equal one entry exactly
        /// and case-sensitively: for the list "x,y", "y" passes and "Y" fails. On failure the
        /// message includes the list when it was retrieved, otherwise a shorter message is used.
        /// </summary>
        internal bool ValidateVdsFenceType(string value, Version ClusterVersion, bool ThrowErrorOnFailure)
        {
            VdcQueryReturnValue returnValue = Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(ConfigurationValues.VdsFenceType)
                {
                    Version = ClusterVersion != null ? ClusterVersion.ToString() : null
                });

            if (returnValue != null && returnValue.Succeeded && returnValue.ReturnValue != null &&
                ((string)returnValue.ReturnValue).Split(new char[1] { ',' }).ToList().Contains(value))
                return true;
            else
                if (ThrowErrorOnFailure && returnValue != null && returnValue.Succeeded && returnValue.ReturnValue != null)
                {
                    ThrowError(String.Format("\"{0}\" is not a part of suppoted agents: {1}.", value, ((string)returnValue.ReturnValue)),
                        ErrorCategory.InvalidArgument);
                }
                else if (ThrowErrorOnFailure)
                {
                    ThrowError(String.Format("\"{0}\" is not suppoted agent.", value), ErrorCategory.InvalidArgument);
                }

            return false;
        }

        /// <summary>
        /// Submits the host with fencing options built from its pm_type and pm_options and with
        /// ForceSynconized set. A failed update is not reported here, only returned as false, so
        /// the caller must report it.
        /// </summary>
        internal bool UpdateHost(VdsStatic vds)
        {
            VdcActionType updateAction = VdcActionType.UpdateVds;
            VdcReturnValueBase retVal;
            VdcActionParametersBase vdsParameters = new UpdateVdsActionParameters(vds, String.Empty, false, FencingOptionsWrapper.GetFencingOptionsObject(vds.pm_type, vds.pm_options));
            vdsParameters.ForceSynconized = true;
            retVal = Frontend.RunAction(updateAction, vdsParameters);

            return (retVal != null && retVal.Succeeded);
        }

        /// <summary>
        /// The query must both succeed and return a value. Otherwise the result is null, and an
        /// ObjectNotFound error is reported first when the flag is set.
        /// </summary>
        internal VDSGroup GetClusterById(int clusterId, bool ThrowErrorOnFailure)
        {
            VdcQueryReturnValue queryValue = Frontend.RunQuery(VdcQueryType.GetVdsGroupById, new GetVdsGroupByIdParameters(clusterId));

            if (queryValue != null && queryValue.Succeeded && queryValue.ReturnValue != null)
                return (VDSGroup)queryValue.ReturnValue;
            else if (ThrowErrorOnFailure)
            {
                ThrowError(String.Format("Failed to find Cluster with Id {0}", clusterId), ErrorCategory.ObjectNotFound);
            }

            return null;
        }

        internal CLICluster GetCliClusterById(int clusterId, bool ThrowErrorOnFailure)
        {
            VDSGroup cluster = this.GetClusterById(clusterId, ThrowErrorOnFailure);
            if (cluster != null)
            {
                return new CLICluster(cluster);
            }
            return null;
        }

        /// <summary>
        /// Requires the host to exist, to have power management enabled, and to carry a non-empty
        /// management IP, agent type, user and password. Every miss is reported with no flag to
        /// suppress it, and true results only when all of these hold.
        /// </summary>
        internal bool ValidateHostFencingParams(int hostId)
        {
            bool ValidVdsFence = false;
            VdcQueryReturnValue queryValue = Frontend.RunQuery(VdcQueryType.GetVdsByVdsId, new GetVdsByVdsIdParameters(hostId));

            if (queryValue != null && queryValue.ReturnValue != null)
            {
                VDS currVds = (VDS)queryValue.ReturnValue;
                if (currVds.pm_enabled)
                {
                    if (String.IsNullOrEmpty(currVds.ManagmentIp) ||
                        String.IsNullOrEmpty(currVds.pm_type) ||
                        String.IsNullOrEmpty(currVds.pm_user) ||
                        String.IsNullOrEmpty(currVds.pm_password))
                    {
                        ThrowErrorInvalidInput(String.Format("Invalid power management settings found for host {0}", hostId), null);
                    }
                    else
                    {
                        ValidVdsFence = true;
                    }
                }
                else
                {
                    ThrowErrorInvalidInput(String.Format("Power management is not enabled for host {0}", hostId), null);
                }
            }
            else
            {
                ThrowErrorInvalidInput(String.Format("Cannot find host with id {0}", hostId), null);
            }
            return ValidVdsFence;
        }

        /// <summary>
        /// Returns null on a miss when the flag is false. The query and its success check come from
        /// GetVdsById.
        /// </summary>
        internal CLIHost GetCliHostById(int hostId, bool ThrowErrorOnFailure)
        {
            VDS host = this.GetVdsById(hostId, ThrowErrorOnFailure);
            if (host != null)
            {
                return new CLIHost(host);
            }
            else if (ThrowErrorOnFailure)
            {
                ThrowErrorInvalidArgument(String.Format("Failed to find Host with Id {0}", hostId), null);
            }
            return null;
        }

        internal VDS GetVdsById(int hostId, bool ThrowErrorOnFailure)
        {
            VdcQueryReturnValue queryValue = Frontend.RunQuery(VdcQueryType.GetVdsByVdsId, new GetVdsByVdsIdParameters(hostId));

            if (queryValue != null && queryValue.Succeeded && queryValue.ReturnValue != null)
                return (VDS)queryValue.ReturnValue;
            else if (ThrowErrorOnFailure)
            {
                ThrowErrorInvalidArgument(string.Format("Failed to find Host with Id {0}", hostId), null);
            }

            return null;
        }

        /// <summary>
        /// Looks the host up by name through its own query and handles misses the same way as the
        /// id lookup.
        /// </summary>
        internal VDS GetHostByName(string name, bool ThrowErrorOnFailure)
        {
            VdcQueryReturnValue queryValue = Frontend.RunQuery(VdcQueryType.GetVdsByName, new GetVdsByNameParameters(name));

            if (queryValue != null && queryValue.Succeeded && queryValue.ReturnValue != null)
                return (VDS)queryValue.ReturnValue;
            else if (ThrowErrorOnFailure)
            {
                ThrowErrorInvalidArgument(String.Format("Failed to find Host with Name {0}", name), null);
            }

            return null;
        }

        internal void WriteHostByName(String name, bool ThrowErrorOnFailure)
        {
            VDS host = this.GetHostByName(name, ThrowErrorOnFailure);
            if (host != null)
            {
                WriteObject(new CLIHost(host));
            }
        }

        internal void WriteHostById(int id, bool ThrowErrorOnFailure)
        {
            CLIHost host = this.GetCliHostById(id, ThrowErrorOnFailure);
            if (host != null)
            {
                CLIHost hostObj = (CLIHost)host;
                WriteObject(hostObj);
            }
        }
    }
}
