/*
 * Accepts a host address that is either a dotted IPv4 address or a domain name, and raises a
 * single InvalidArgument error if it is neither. Validate goes through ValidateBase, which invokes
 * ValidateHostAddress by name.
 */
using CalvaRix.Extentions.Validation.General;

using I = CalvaRix.Infrastructure;

namespace CalvaRix.Extentions.Validation
{
    class HostAddress : ValidatiorBase
    {
        [Method(ValidateIfUserLoggedIn = false)]
        static bool ValidateHostAddress(string value)
        {
            const string FQDN = @"^([a-zA-Z0-9]([a-zA-Z0-9\-]{0,61}[a-zA-Z0-9])?\.)+[a-zA-Z]{2,6}$";
            const string IP = @"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";

            if (Expression.Validate(value, 255, "HostAddress", FQDN, false) ||
                Expression.Validate(value, 255, "HostAddress", IP, false))
                return true;

            I.Factory.BasePSCmdletBroker.GetInstance().ThrowError(
                string.Format(
                    "\"HostAddress\" should be an IP address or a Fully Qualified Domain Name (FQDN).",
                    FQDN, IP),
                System.Management.Automation.ErrorCategory.InvalidArgument
                );

            return false;
        }

        public static bool Validate(string value)
        {
            return ValidateBase<HostAddress>(new object[] { value });
        }
    }
}
