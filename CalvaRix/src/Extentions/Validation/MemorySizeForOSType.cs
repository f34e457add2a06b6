// Written for the build (Validator.ValidateMemorySizeForOSType was called and declared nowhere):
// checks a VM's memory size in MB against the backend's limits for its operating system -
// VMMinMemorySizeInMB up to VM32BitMaxMemorySizeInMB, or VM64BitMaxMemorySizeInMB for a 64-bit OS.
// 0 means "not given" (Add-VmPool then takes the template's or the configured size).
using System;
using VdcCommon.VdcQueries;
using VdcDAL;
using static CalvaRix.Infrastructure.Factory;

namespace CalvaRix.Extentions.Validation
{
    class MemorySizeForOSType : ValidatiorBase
    {
        static bool ValidateMemorySizeForOSType(int memSizeMb, int osType, string parameterName)
        {
            if (memSizeMb == 0)
                return true;

            int min = GetConfigValue(ConfigurationValues.VMMinMemorySizeInMB, 256);
            int max = VM.Is64Bit((VmOsType)osType)
                ? GetConfigValue(ConfigurationValues.VM64BitMaxMemorySizeInMB, 4096 * 64)
                : GetConfigValue(ConfigurationValues.VM32BitMaxMemorySizeInMB, 20 * 1024);

            if (memSizeMb < min || memSizeMb > max)
            {
                BasePSCmdletBroker.GetInstance().ThrowError(
                    string.Format("Parameter [{0}] value : {1} is out of range of {2} - {3} MB for operating system {4}.",
                        parameterName, memSizeMb, min, max, (VmOsType)osType),
                    System.Management.Automation.ErrorCategory.InvalidArgument);
                return false;
            }
            return true;
        }

        static int GetConfigValue(ConfigurationValues value, int defaultValue)
        {
            var returnValue = VdcFrontend.Frontend.RunQuery(VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(value));
            return returnValue != null && returnValue.Succeeded && returnValue.ReturnValue != null
                ? Convert.ToInt32(returnValue.ReturnValue) : defaultValue;
        }

        public static bool Validate(int memSizeMb, int osType, string parameterName)
        {
            return ValidateBase<MemorySizeForOSType>(memSizeMb, osType, parameterName);
        }
    }
}
