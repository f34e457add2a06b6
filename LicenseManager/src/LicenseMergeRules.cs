/*
 * Decides how a value from a newly merged license combines with the value already held, by type. A
 * true flag stays true, the later date wins, counts add up and strings take the new value.
 * Unparsable input keeps the old value.
 */
namespace LicenseManager
{
    using System;

    public class LicenseMergeRules : ILicenseMergeRules
    {
        public bool GetBoolValue(bool oldValue, string str)
        {
            bool result;
            bool value = oldValue;
            if (!oldValue && Boolean.TryParse(str, out result))
            {
                value = result;
            }
            return value;
        }

        public DateTime GetDatetimeValue(DateTime oldValue, string str)
        {
            DateTime value = oldValue;
            DateTime result;
            bool ok = DateTime.TryParse(str, out result);
            if (ok)
            {
                if (result > oldValue)
                {
                    value = result;
                }
            }
            return value;
        }

        public int GetIntValue(int oldValue, string str)
        {
            int result;
            int value;
            // Zero on either side yields zero, and a positive value adds: 10 and "5" give 15. A
            // negative or unparsable value keeps the old one, so 10 and "-3" give 10.
            if (oldValue == 0)
            {
                value = 0;
            }
            else
            {
                bool ok = Int32.TryParse(str, out result);
                if (ok && result == 0)
                {
                    value = 0;
                }
                else
                {
                    if (ok && result > 0)
                        value = oldValue + result;
                    else
                        value = oldValue;
                }
            }
            return value;
        }

        public string GetStringValue(string oldValue, string str)
        {
            return str;
        }
    }
}
