using System.Text;

namespace VdsBroker
{
    /// <summary>
    /// Text helpers for enum names shown to people (audit log values).
    /// </summary>
    internal static class EnumUtils
    {
        /// <summary>
        /// Puts a space before each capital letter that follows a lower-case letter or a digit, so
        /// "NonResponsive" gives "Non Responsive" and "Up" stays "Up".
        /// </summary>
        internal static string ConvertToStringWithSpaces(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            StringBuilder result = new StringBuilder(value.Length + 4);
            for (int i = 0; i < value.Length; i++)
            {
                if (i > 0 && char.IsUpper(value[i]) && (char.IsLower(value[i - 1]) || char.IsDigit(value[i - 1])))
                {
                    result.Append(' ');
                }
                result.Append(value[i]);
            }
            return result.ToString();
        }
    }
}
