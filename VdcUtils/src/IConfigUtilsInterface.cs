/*
 * Declares typed reads of named configuration values, each with a caller-given fallback default,
 * along with string writes, a parse check and a generic read keyed by ConfigValues and version.
 */
using System;

namespace VdcUtils
{
    public interface IConfigUtilsInterface
    {
        string getStringValue(string name, string defaultValue);

        bool getBoolValue(string name, bool defaultValue);

        int getIntValue(string name, int defaultValue);

        /// <summary>
        /// Unlike the other typed getters, this default is passed as a string rather than a
        /// DateTime.
        /// </summary>
        DateTime getDateTimeValue(string name, string defaultValue);

        TimeSpan getTimeSpanValue(string name, TimeSpan defaultValue);

        Version getVersionValue(string name, Version defaultValue);

        string getPathValue(string name, string defaultValue);

        void SetStringValue(string name, string value);

        void SetStringValue(string name, string value, string version);

        /// <summary>
        /// Reports success as a bool and passes the parsed value back through returnValue.
        /// </summary>
        bool ValidateParse(DataType type, string valueInApp, object defaultValue, ref object returnValue);

        T GetValue<T>(ConfigValues configValue, string version);
    }
}
