/*
 * Validates CLI input values before cmdlets use them. Each class derives from ValidatiorBase and
 * pairs a private static ValidateX method with a public static Validate that passes its arguments
 * to ValidateBase, using that class as the type argument. The private methods are not called
 * directly anywhere in this file. Most checks ask the server through
 * VdcFrontend.Frontend.RunQuery, either to confirm that an id resolves or to read a configured
 * limit. Failures are reported through the shared BasePSCmdletBroker instance and then return
 * false. The time zone and CPU checks read their lists from DataProvider instead.
 */
using System;
using System.Collections.Generic;
using CalvaRix.Extentions.Validation.General;
using static CalvaRix.Infrastructure.Factory;
using VdcCommon.VdcQueries;
using System.Linq;
using UI.Common;
using VdcDAL;

namespace CalvaRix.Extentions.Validation
{
    class TimeZone : ValidatiorBase
    {
        /// <summary>
        /// The name is matched as a key of the dictionary returned by GetTimeZoneList, so only an
        /// exact key lookup succeeds.
        /// </summary>
        static bool ValidateTimeZone(string name)
        {
            // The list is fetched again on every call. Nothing is cached between validations.
            var timeZones = DataProvider.GetTimeZoneList();
            // A null or empty name counts as valid, so the time zone is optional.
            if (string.IsNullOrEmpty(name) || timeZones.ContainsKey(name))
                return true;

            // Uses the InvalidData category, which marks a bad value rather than a missing object.
            // False is returned if ThrowError hands control back.
            BasePSCmdletBroker.GetInstance().ThrowError(
              string.Format("\"{0}\" is not legal time zone.",
              name),
              System.Management.Automation.ErrorCategory.InvalidData);

            return false;
        }

        /// <summary>
        /// Public entry point. It passes the name to ValidateBase with TimeZone as the type
        /// argument and returns whatever that returns.
        /// </summary>
        public static bool Validate(string name)
        {
            return ValidateBase<TimeZone>(name);
        }
    }
    class VmId : ValidatiorBase
    {
        /// <summary>
        /// Confirms that the id resolves to a VM. The returned object is not inspected, so any
        /// non-null value passes.
        /// </summary>
        static bool ValidateVmId(Guid vmId)
        {
            bool retVal = false;
            var returnValue =
                VdcFrontend.Frontend.RunQuery(VdcQueryType.GetVmByVmId,
                                              new GetVmByVmIdParameters(vmId));

            // Unlike most checks in this file, Succeeded is not checked here; only a non-null
            // value counts as found.
            if (returnValue != null && returnValue.ReturnValue != null)
            {
                retVal = true;
            }
            else
            {
                // ObjectNotFound is the category used by every id lookup in this file. Value
                // checks use InvalidData instead.
                BasePSCmdletBroker.GetInstance().ThrowError(
                    string.Format("Failed to find Vm with Id {0}.", vmId),
                    System.Management.Automation.ErrorCategory.ObjectNotFound);
            }

            return retVal;
        }

        public static bool Validate(Guid vmId)
        {
            return ValidateBase<VmId>(vmId);
        }

    }

    class ClusterId : ValidatiorBase
    {
        /// <summary>
        /// The id is an int here, not a Guid. The cluster is looked up through the
        /// GetVdsGroupByVdsGroupId query.
        /// </summary>
        static bool ValidateClusterId(int clusterId)
        {
            bool retVal = false;
            var returnValue =
                VdcFrontend.Frontend.RunQuery(VdcQueryType.GetVdsGroupByVdsGroupId,
                                              new GetVdsGroupByVdsGroupIdParameters(clusterId));

            if (returnValue != null && returnValue.ReturnValue != null)
            {
                retVal = true;
            }
            else
            {
                BasePSCmdletBroker.GetInstance().ThrowError(
                    string.Format("Failed to find Cluster with Cluster Id {0}", clusterId),
                    System.Management.Automation.ErrorCategory.ObjectNotFound);
            }

            return retVal;
        }

        public static bool Validate(int clusterId)
        {
            return ValidateBase<ClusterId>(clusterId);
        }

    }

    class StorageDomainId : ValidatiorBase
    {
        /// <summary>
        /// Same existence check as VmId, using GetStorageDomainById with the base storage-domain
        /// parameters.
        /// </summary>
        static bool ValidateStorageDomainId(Guid StorageDomainId)
        {
            bool retVal = false;
            var returnValue =
                VdcFrontend.Frontend.RunQuery(VdcQueryType.GetStorageDomainById,
                                              new StorageDomainQueryParametersBase(StorageDomainId));

            if (returnValue != null && returnValue.ReturnValue != null)
            {
                retVal = true;
            }
            else
            {
                BasePSCmdletBroker.GetInstance().ThrowError(
                    string.Format("Failed to find Storage Domain with Id {0}", StorageDomainId),
                    System.Management.Automation.ErrorCategory.ObjectNotFound);
            }

            return retVal;
        }

        public static bool Validate(Guid StorageDomainId)
        {
            return ValidateBase<StorageDomainId>(StorageDomainId);
        }

    }

    class VmPoollId : ValidatiorBase
    {
        /// <summary>
        /// Confirms that the pool id resolves through GetVmPoolById. Only existence matters.
        /// </summary>
        static bool ValidateVmPoollId(int PoolId)
        {
            bool retVal = false;
            var returnValue =
                VdcFrontend.Frontend.RunQuery(VdcQueryType.GetVmPoolById,
                                              new GetVmPoolByIdParameters(PoolId));

            if (returnValue != null && returnValue.ReturnValue != null)
            {
                retVal = true;
            }
            else
            {
                BasePSCmdletBroker.GetInstance().ThrowError(
                    string.Format("Failed to find VmPool with Id {0}", PoolId),
                    System.Management.Automation.ErrorCategory.ObjectNotFound);
            }

            return retVal;
        }

        public static bool Validate(int PoolId)
        {
            return ValidateBase<VmPoollId>(PoolId);
        }

    }

    class HostId : ValidatiorBase
    {
        /// <summary>
        /// The host id is an int and is looked up through GetVdsByVdsId. Any non-null return value
        /// passes.
        /// </summary>
        static bool ValidateHostId(int hostId)
        {
            bool retVal = false;
            var returnValue =
                VdcFrontend.Frontend.RunQuery(VdcQueryType.GetVdsByVdsId,
                                              new GetVdsByVdsIdParameters(hostId));

            if (returnValue != null && returnValue.ReturnValue != null)
            {
                retVal = true;
            }
            else
            {
                BasePSCmdletBroker.GetInstance().ThrowError(
                    string.Format("Failed to find Host with Id {0}", hostId),
                    System.Management.Automation.ErrorCategory.ObjectNotFound);
            }

            return retVal;
        }

        public static bool Validate(int hostId)
        {
            return ValidateBase<HostId>(hostId);
        }

    }

    class NumberOfVMsInPool : ValidatiorBase
    {
        /// <summary>
        /// Reads the MaxVmsInPool configuration value on every call. The unboxing cast below throws
        /// if the stored value is not a boxed int.
        /// </summary>
        static bool ValidateNumberOfVMsInPool(int num)
        {
            bool retVal = false;
            var returnValue =
                VdcFrontend.Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                                              new GetConfigurationValueParameters(VdcCommon.VdcQueries.ConfigurationValues.MaxVmsInPool));
            // When the maximum cannot be read, retVal stays false but no error is raised. The
            // value is rejected silently.
            if (returnValue != null && returnValue.ReturnValue != null)
            {
                var maxValue = (int)returnValue.ReturnValue;
                // Only the upper bound is checked. Zero or negative counts pass even though the
                // message states a lower bound of 1.
                if (num > maxValue)
                {
                    // For example, with a maximum of 20, a count of 20 passes, while 21 raises
                    // this error and returns false.
                    BasePSCmdletBroker.GetInstance().ThrowError(
                        string.Format("Number of vms in pool must be between 1 and {0}.", maxValue),
                        System.Management.Automation.ErrorCategory.InvalidData);
                }
                else {
                    retVal = true;
                }
            }

            return retVal;
        }

        public static bool Validate(int num)
        {
            return ValidateBase<NumberOfVMsInPool>(num);
        }

    }

    class User : ValidatiorBase
    {
        /// <summary>
        /// Confirms that the id names a database user through GetDbUserByUserId. The user record
        /// itself is not examined.
        /// </summary>
        static bool ValidateUser(Guid userId)
        {
            bool retVal = false;
            var returnValue =
                VdcFrontend.Frontend.RunQuery(VdcQueryType.GetDbUserByUserId,
                                              new GetDbUserByUserIdParameters(userId));
            if (returnValue != null && returnValue.ReturnValue != null)
            {
                retVal = true;
            }
            else
            {
                BasePSCmdletBroker.GetInstance().ThrowError(
                    string.Format("Cannot find a user with id {0}", userId),
                    System.Management.Automation.ErrorCategory.ObjectNotFound);
            }

            return retVal;
        }

        public static bool Validate(Guid userId)
        {
            return ValidateBase<User>(userId);
        }

    }

    class Role : ValidatiorBase
    {
        /// <summary>
        /// Looks the role up by id through GetRoleById. A null result or null value counts as
        /// missing.
        /// </summary>
        static bool ValidateRole(Guid roleId)
        {
            bool retVal = false;
            var returnValue =
                VdcFrontend.Frontend.RunQuery(VdcQueryType.GetRoleById,
                                              new MultilevelAdministrationByRoleIdParameters(roleId));
            if (returnValue != null && returnValue.ReturnValue != null)
            {
                retVal = true;
            }
            else
            {
                BasePSCmdletBroker.GetInstance().ThrowError(
                    string.Format("Cannot find role with id {0}", roleId),
                    System.Management.Automation.ErrorCategory.ObjectNotFound);
            }

            return retVal;
        }

        public static bool Validate(Guid roleId)
        {
            return ValidateBase<Role>(roleId);
        }

    }

    class Cpu : ValidatiorBase
    {
        /// <summary>
        /// Checks that value equals the CpuName of some CPU that DataProvider lists for the given
        /// compatibility version. C# string equality is ordinal and case-sensitive, so a value
        /// differing only in case fails.
        /// </summary>
        static bool ValidateCpu(string value, CLICompatibilityVersion Version, bool ThrowErrorOnFailure)
        {
            // Version must not be null, because ToVersion is called on it directly.
            List<ServerCpu> cpuList = DataProvider.GetCPUList(Version.ToVersion());
            // With a null CPU list every value is rejected. Building the message then passes that
            // null list to GetSupportedCpuNames.
            bool isCpuExists = cpuList != null && cpuList.Find(a => a.CpuName == value) != null;

            if (!isCpuExists)
            {
                if (ThrowErrorOnFailure)
                {
                    BasePSCmdletBroker.GetInstance().ThrowError(
                        String.Format("Cpu \"{0}\" is not a part of supported set: {1}.", value, string.Join(",", GetSupportedCpuNames(cpuList))),
                        System.Management.Automation.ErrorCategory.InvalidData);
                }
                // Returns false without an error when ThrowErrorOnFailure is false, so the caller
                // decides how to report it.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Collects the CpuName of each entry into an array. The message below joins these names
        /// with commas to show the allowed set.
        /// </summary>
        internal static string[] GetSupportedCpuNames(List<ServerCpu> cpuList)
        {
            List<string> nameArr = new List<string>();
            cpuList.Each(a => nameArr.Add(a.CpuName));
            return nameArr.ToArray();
        }

        /// <summary>
        /// Forwards all three arguments, including the version and the error flag, to ValidateBase
        /// with Cpu as the type argument.
        /// </summary>
        public static bool Validate(string value, CLICompatibilityVersion Version, bool ThrowErrorOnFailure)
        {
            return ValidateBase<Cpu>(value, Version, ThrowErrorOnFailure);
        }

    }

    class MaxMemoryOverCommit : ValidatiorBase
    {
        /// <summary>
        /// Unlike NumberOfVMsInPool, this check also requires Succeeded before trusting the
        /// configured value. When the value cannot be read, it falls back to a default instead of
        /// rejecting.
        /// </summary>
        static bool ValidateMaxMemoryOverCommit(int value)
        {
            // 120 is used when the configured maximum cannot be read. For example, 110 is then
            // accepted, while 99 and 121 are rejected.
            int maxMemoryOverCommit = 120;
            var returnValue = VdcFrontend.Frontend.RunQuery(
                VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(VdcCommon.VdcQueries.ConfigurationValues.MaxVdsMemOverCommit));
            if (returnValue != null && returnValue.Succeeded && returnValue.ReturnValue != null)
            {
                // Unboxing cast; a configured value that is not a boxed int throws here.
                maxMemoryOverCommit = (int)returnValue.ReturnValue;
            }

            // The lower bound of 100 is inclusive and fixed, and only the upper bound comes from
            // configuration.
            bool isInRange = value <= maxMemoryOverCommit && value >= 100;
            if (!isInRange)
            {
                // For example, 130 against a maximum of 120 produces "MaxMemoryOverCommit 130 is
                // out of range of 100 - 120.".
                BasePSCmdletBroker.GetInstance().ThrowError(
                    String.Format("MaxMemoryOverCommit {0} is out of range of {1} - {2}.", value, 100, maxMemoryOverCommit),
                    System.Management.Automation.ErrorCategory.InvalidData);
            }
            return isInRange;
        }

        public static bool Validate(int value)
        {
            return ValidateBase<MaxMemoryOverCommit>(value);
        }
    }

    class PowerManagement : ValidatiorBase
    {
        /// <summary>
        /// This check can run before login, because it makes no server query.
        /// </summary>
        [Method(ValidateIfUserLoggedIn = false)]
        static bool ValidatePowerManagement(CLIHostPowerManagement value)
        {
            // Reads the properties of value directly, so value must not be null.
            var pm = value;
            // A disabled setting is always accepted, whatever its other fields contain. Enabling
            // it needs a user name, password, type and address, none of which may be empty.
            if (pm.Enabled)
            {
                // All four fields are tested together. For example, an enabled setting with an
                // empty Password fails even when the other fields are filled.
                if (String.IsNullOrEmpty(pm.UserName) || String.IsNullOrEmpty(pm.Password) || String.IsNullOrEmpty(pm.Type) || String.IsNullOrEmpty(pm.Address))
                {
                    // Uses InvalidOperation, because the fault is in enabling the feature rather
                    // than in a single value.
                    BasePSCmdletBroker.GetInstance()
                        .ThrowError(string.Format("Can not enable power management without Type/Address/Credentials."),
                        System.Management.Automation.ErrorCategory.InvalidOperation);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Forwards the power management settings to ValidateBase with PowerManagement as the type
        /// argument.
        /// </summary>
        public static bool Validate(CLIHostPowerManagement value)
        {
            return ValidateBase<PowerManagement>(value);
        }

    }
}
