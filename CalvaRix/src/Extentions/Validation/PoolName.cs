/*
 * Checks a VM pool name against the same character rule as VM names, with a maximum length
 * shortened to make room for the pool's numbering. It has no Method attribute, so ValidateBase
 * makes sure a user is signed in before the MaxVmsInPool query here runs.
 */
using System;

using CalvaRix.Extentions.Validation.General;
using VdcCommon.VdcQueries;
using I = CalvaRix.Infrastructure;
using VdcFrontend;

namespace CalvaRix.Extentions.Validation
{
    class PoolName : ValidatiorBase
    {
        static bool ValidatePoolName(string VmPoolName, string parameterName, bool IsWindows)
        {
            int intLength = 0;
            VdcQueryReturnValue queryReturnValue = Frontend.RunQuery(VdcQueryType.GetConfigurationValue, new GetConfigurationValueParameters(VdcCommon.VdcQueries.ConfigurationValues.MaxVmsInPool));
            if (queryReturnValue != null && queryReturnValue.Succeeded && queryReturnValue.ReturnValue != null)
            {
                // The width is derived from MaxVmsInPool. For 1000, log10 gives 3, plus 1 is 4,
                // and one more character is reserved, so a Windows name may be at most 15 − 5 = 10
                // long and a non-Windows one 59. If the query fails, the width stays 0 and the
                // limits are 14 and 63.
                intLength = (int)Math.Round(Math.Log((int)queryReturnValue.ReturnValue) / Math.Log(10) + 1);
            }

            return IsWindows
                ? Expression.Validate(VmPoolName, 15 - (intLength + 1), parameterName, @"^[a-zA-Z\d.\-_]*$", true)
                : Expression.Validate(VmPoolName, 64 - (intLength + 1), parameterName, @"^[a-zA-Z\d.\-_]*$", true);
        }

        public static bool Validate(string VmPoolName, string parameterName, bool IsWindows)
        {
            return ValidateBase<PoolName>(new object[] { VmPoolName, parameterName, IsWindows });
        }
    }
}
