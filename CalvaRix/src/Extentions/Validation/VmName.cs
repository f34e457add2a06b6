/*
 * Checks that a VM name holds only letters, digits, dot, hyphen and underscore. The limit is 15
 * characters for Windows guests and 64 otherwise, and the check is delegated to Expression with
 * errors raised.
 */
using CalvaRix.Extentions.Validation.General;
using I = CalvaRix.Infrastructure;



namespace CalvaRix.Extentions.Validation
{
    class VmName : ValidatiorBase
    {
        [Method(ValidateIfUserLoggedIn = false)]
        static bool ValidateVmName(string name, string parameterName, bool IsWindows)
        {
            return IsWindows
                ? Expression.Validate(name, 15, parameterName, @"^[a-zA-Z\d.\-_]*$", true)
                : Expression.Validate(name, 64, parameterName, @"^[a-zA-Z\d.\-_]*$", true);
        }

        public static bool Validate(string name, string parameterName, bool IsWindows)
        {
            return ValidateBase<VmName>(new object[] { name, parameterName, IsWindows });
        }
    }
}
