using System;
using System.Collections.Generic;
using VdcDAL;

namespace CalvaRix.Extentions.Validation.General
{
    /**
     * This class as well as the namespace CalvaRix.Extentions.Validation.General, goal is to gather in one place all the 
     * validators needed for the CLI
     *  
     **/
    static class Validator
    {
        /**
         * Validate that the snapshot Id belongs to the given VM
         */
       internal static bool ValidateVmSnapshot(Guid VmId, Guid VmSnapshotId, bool ThrowErrorOnFailure)
        {
            return VmSnapshot.Validate(VmId, VmSnapshotId, ThrowErrorOnFailure);
        }

        /// <summary>
        /// Checks a string against a length limit and the pattern in match; ThrowErrorOnFailure
        /// decides between an error and a false result.
        /// </summary>
        internal static bool ValidateExpression(string name, int maxLength, string parameterName, string match, bool ThrowErrorOnFailure)
        {
            return Expression.Validate(name, maxLength, parameterName, match,ThrowErrorOnFailure);
        }

        /**
         * bool ValidateHostAddress(): verifies that the look of the string comply with the standard for Host addresses
         * like: IP format and DNS name format
         */
        internal static bool ValidateHostAddress(string value)
        {
            return HostAddress.Validate(value);
        }

        /**
         * bool ValidateVmName(): verifies that the look of the string comply with the standard for VM names
         */
        internal static bool ValidateVmName(string name, string parameterName, bool IsWindows)
        {
            return VmName.Validate(name, parameterName, IsWindows);
        }

        /**
         * bool ValidatePoolName(): verifies that the look of the string comply with the standard for Pool names
         */
        internal static bool ValidatePoolName(string VmPoolName, string parameterName, bool IsWindows)
        {
            return PoolName.Validate(VmPoolName,parameterName, IsWindows);
        }

        /**
         * Validate that the look of the strings comply with the standard for names in TELVATIX
         */
        internal static bool ValidateName(string name, int maxLength, string parameterName,string macth)
        {
            // Same check as ValidateExpression, but always raises an error on failure instead of
            // returning false.
            return Expression.Validate(name, maxLength, parameterName, macth, true);
        }

        /**
         * Validate that the look of the strings comply with the standard for descriptions
         * in TELVATIX. 
         */
        internal static bool ValidateDescription(string name, int maxLength, string parameterName)
        {
            return Description.Validate(name, maxLength, parameterName);
        }

        /**
         * Validate that the look of the strings comply with the standard for the OS
         */
        internal static bool ValidateOS(string name, bool Translate, bool IgnoreCase)
        {
            // Validates against VmOsType in the "OperatingSystem" context, with "Unassigned"
            // passed as the exception string.
            return EnumMemeber.Validate<VmOsType>(name, "OperatingSystem", "Unassigned",Translate,IgnoreCase);
        }

        /**
         * Validate that the look of the strings comply with the standard for number of monitors
         * For example : 1 or 2 or 3...
         */
        internal static bool ValidateNumberOfMonitors(int num)
        {
            return NumberOfMonitors.Validate(num);
        }

        /**
         * Validate the template Id against the given template
         */
        internal static bool ValidateTemplateId(Guid templateId, VdcDAL.VmTemplate template)
        {
            return TemplateId.Validate(templateId, template);
        }

        /**
         * Validate that the storage domain belongs to the data center
         */
        internal static bool ValidateStorageDomainInDataCenter(Guid StorageDomainId, Guid DataCenterId)
        {
            return StorageDomainInDataCenter.Validate(StorageDomainId, DataCenterId);
        }

        /**
         * Validate that the look of the strings comply with the standard for data center ID.
         */
        internal static bool ValidateDataCenterId(Guid dataCenterId)
        {
            return DataCenterId.Validate(dataCenterId);
        }

        /**
         * Validate that the look of the strings comply with the standard for 
         * TimeZone
         */
        internal static bool ValidateTimeZone(string name)
        {
            return TimeZone.Validate(name);
        }

        /**
         * Validate that the look of the strings comply with the standard for 
         * VM IDs
         */
        internal static bool ValidateVmId(Guid vmId)
        {
            return VmId.Validate(vmId);
        }

        /**
         * Validate that the look of the strings comply with the standard for 
         * ClusterID
         */
        internal static bool ValidateClusterId(int clusterId)
        {
            return ClusterId.Validate(clusterId);
        }

        /**
         * Validate that the look of the strings comply with the standard for 
         * StorageDomainID
         */
        internal static bool ValidateStorageDomainId(Guid StorageDomainId)
        {
            // Fully qualified so the name resolves to the validator type rather than a like-named
            // member in this namespace.
            return Extentions.Validation.StorageDomainId.Validate(StorageDomainId);
        }

        /**
         * Validate that the look of the strings comply with the standard for 
         * PoolID
         */
        internal static bool ValidateVmPoollId(int PoolId)
        {
            return VmPoollId.Validate(PoolId);
        }

        /**
         * Validate that the look of the strings comply with the standard for 
         * HostID
         */
        internal static bool ValidateHostId(int hostId)
        {
            return HostId.Validate(hostId);
        }

        /**
         * Validate that the look of the strings comply with the standard for 
         * NUMBER OF VMS
         */
        internal static bool ValidateNumberOfVMsInPool(int num)
        {
            return NumberOfVMsInPool.Validate(num);
        }

        internal static bool ValidateUser(Guid userId)
        {
            return User.Validate(userId);
        }

        internal static bool ValidateRole(Guid roleId)
        {
            return Role.Validate(roleId);
        }

        /// <summary>
        /// Generic enum check; Context names what is validated in messages, ExceptionsString lists
        /// values to treat specially, and Translate and IgnoreCase change how the input is matched.
        /// </summary>
        internal static bool ValidateEnumMemeber<EnumToValidate>(string EnumMemberToValidate, string Context,
            string ExceptionsString, bool Translate, bool IgnoreCase)
        {
            return EnumMemeber.Validate<EnumToValidate>(EnumMemberToValidate, Context, ExceptionsString, Translate, IgnoreCase);
        }

        /// <summary>
        /// Which CPU names are valid depends on the given compatibility version.
        /// </summary>
        internal static bool ValidateCpu(string value, CLICompatibilityVersion CLICompatibilityVersion, bool ThrowErrorOnFailure)
        {
            return Cpu.Validate(value,CLICompatibilityVersion,ThrowErrorOnFailure);
        }

        /// <summary>
        /// Turns the server CPU list into the names that ValidateCpu accepts.
        /// </summary>
        internal static string[] GetSupportedCpuNames(List<ServerCpu> cpuList)
        {
            return Cpu.GetSupportedCpuNames(cpuList);
        }

        internal static bool ValidateMaxMemoryOverCommit(int value)
        {
            return MaxMemoryOverCommit.Validate(value);
        }

        internal static bool ValidateMemorySizeForOSType(int memSizeMb, int osType, string parameterName)
        {
            return MemorySizeForOSType.Validate(memSizeMb, osType, parameterName);
        }

        internal static bool ValidatePowerManagement(CLIHostPowerManagement value)
        {
            return PowerManagement.Validate(value);
        }
    }
}
