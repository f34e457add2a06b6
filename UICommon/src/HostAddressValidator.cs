using System.Text.RegularExpressions;

namespace UI.Common
{
    /// <summary>
    /// Accepts an IP address (xxx.xxx.xxx.xxx) or a host name made of dot-separated labels of
    /// letters, digits and inner hyphens. Empty values are left to NotEmptyValidator.
    /// </summary>
    public class HostAddressValidator : ValidationVisitorBase
    {
        public const string HostNameRegex = @"^(?=.{1,255}$)[a-zA-Z0-9](?:[a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?(?:\.[a-zA-Z0-9](?:[a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?)*$";
        public const string HostAddressMessage = "This field must contain an IP address in format xxx.xxx.xxx.xxx or a host name";

        public override void Visit(FieldModel field)
        {
            var reasons = field.ValueInvalidityReasons;
            var value = field.Value as string;

            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            // Four dot-separated numbers are read as an address and must be a valid one, so
            // "300.1.1.1" is refused instead of passing as a host name.
            bool looksLikeAddress = Regex.IsMatch(value, @"^[\d\.]+$");
            bool valid = looksLikeAddress
                ? Regex.IsMatch(value, RegexValidator.IpAddressRegex)
                : Regex.IsMatch(value, HostNameRegex);

            if (!valid)
            {
                field.IsValueValid = false;
                reasons.Add(HostAddressMessage);
            }
        }
    }
}
