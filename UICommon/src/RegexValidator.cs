/*
 * Field visitor that tests a field's string value against Expression and, on a mismatch, marks the
 * field invalid and adds Message. The public constants are ready-made patterns and messages that
 * callers can assign.
 */
using System.Text.RegularExpressions;

namespace UI.Common
{
    public class RegexValidator : ValidationVisitorBase
    {
        public const string NoSpacesRegex = @"^[^\s]+$";
        public const string NoSpacesMessage = "This field can't contain spaces.";
        /// <summary>
        /// Accepts digits followed by an optional unit m, mb, g or gb, with optional spaces, for
        /// example "512 mb". The units are lowercase, so uppercase input needs IgnoreCase.
        /// </summary>
        public const string MemSizeRegex = @"^\d+\s*(m|mb|g|gb){0,1}\s*$";
        public const string IpAddressRegex = @"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";
        public const string IpAddressMessage = @"This field must contain an IP address in format xxx.xxx.xxx.xxx";
        public const string EmailRegex = @"^[\w-]+(?:\.[\w-]+)*@(?:[\w-]+\.)+[a-zA-Z]{2,7}$";
        public const string EmailMessage = "Invalid E-Mail address";
        public const string MacRegex = @"^([\dabcdefABCDEF]{2}:?){6}$";
        public const string MacMessage = "Invalid MAC address";

        public string Expression { get; set; }
        public string Message { get; set; }
        public bool IgnoreCase { get; set; }

        public override void Visit(FieldModel field)
        {
            var reasons = field.ValueInvalidityReasons;
            var value = field.Value;
            var options = RegexOptions.None;

            if (IgnoreCase)
            {
                options |= RegexOptions.IgnoreCase;
            }

            // Null, empty and non-string values skip the match entirely, so emptiness must be
            // checked by a separate validator.
            if (
                !(string.IsNullOrEmpty (value as string)) &&
                !Regex.IsMatch(value.ToString(), Expression, options))
            {
                field.IsValueValid = false;
                reasons.Add(Message);
            }
        }
    }
}
