using System;
using System.ComponentModel;
using System.Reflection;

namespace VdcUtils
{
    /// <summary>
    /// The shared part of the configuration sources (AppConfigUtils, DBConfigUtils): the typed
    /// getters go through the source's own GetValue, and ParseEnumValue reads the type, default
    /// and behaviour that a ConfigValues member declares.
    /// </summary>
    public abstract class ConfigUtilsBase : IConfigUtilsInterface
    {
        public abstract T GetValue<T>(ConfigValues configValue, string version);

        protected abstract void SetValue(string name, string value, string version);

        protected abstract object GetValue(DataType type, string name, object defaultValue);

        /// <summary>
        /// Finds the ConfigValues member called name; gives its declared type (TypeConverter),
        /// default (DefaultValue) and behaviour (OptionBehaviour, or null).
        /// </summary>
        public static bool ParseEnumValue(string name, out Type type, out object defaultValue, out OptionBehaviourAttribute optionAttribute)
        {
            // The outputs are set before the lookup, so a false return still leaves string, null
            // and null.
            type = typeof(string);
            defaultValue = null;
            optionAttribute = null;
            // Only public static fields match, which is how enum members appear through
            // reflection; the name is case-sensitive.
            FieldInfo field = typeof(ConfigValues).GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                return false;
            }
            foreach (object attribute in field.GetCustomAttributes(false))
            {
                if (attribute is TypeConverterAttribute)
                {
                    // An unresolvable converter type name falls back to string instead of failing.
                    // If a member carries an attribute kind twice, the last one read wins.
                    type = Type.GetType(((TypeConverterAttribute)attribute).ConverterTypeName) ?? typeof(string);
                }
                else if (attribute is DefaultValueAttribute)
                {
                    defaultValue = ((DefaultValueAttribute)attribute).Value;
                }
                else if (attribute is OptionBehaviourAttribute)
                {
                    optionAttribute = (OptionBehaviourAttribute)attribute;
                }
            }
            return true;
        }

        /// <summary>
        /// Each typed getter casts what the source's GetValue returns, so the source must return a
        /// boxed value of exactly that type, or the cast throws InvalidCastException.
        /// </summary>
        public string getStringValue(string name, string defaultValue)
        {
            return (string)GetValue(DataType.String, name, defaultValue);
        }

        public bool getBoolValue(string name, bool defaultValue)
        {
            return (bool)GetValue(DataType.Bool, name, defaultValue);
        }

        public int getIntValue(string name, int defaultValue)
        {
            return (int)GetValue(DataType.Int, name, defaultValue);
        }

        public DateTime getDateTimeValue(string name, string defaultValue)
        {
            return (DateTime)GetValue(DataType.DateTime, name, defaultValue);
        }

        public TimeSpan getTimeSpanValue(string name, TimeSpan defaultValue)
        {
            return (TimeSpan)GetValue(DataType.TimeSpan, name, defaultValue);
        }

        public Version getVersionValue(string name, Version defaultValue)
        {
            return (Version)GetValue(DataType.Version, name, defaultValue);
        }

        /// <summary>
        /// A relative path is taken from the application's base directory.
        /// </summary>
        public string getPathValue(string name, string defaultValue)
        {
            string path = getStringValue(name, defaultValue);
            // A rooted path is returned unchanged; e.g. "logs" becomes "logs" under the base
            // directory.
            return System.IO.Path.IsPathRooted(path) ? path : System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }

        public void SetStringValue(string name, string value)
        {
            // Without a version, the value is written under Config.DefaultConfigurationVersion.
            SetValue(name, value, Config.DefaultConfigurationVersion);
        }

        public void SetStringValue(string name, string value, string version)
        {
            SetValue(name, value, version);
        }

        /// <summary>
        /// Any parse exception, including one caused by null input, is caught: returnValue becomes
        /// defaultValue and false is returned. For the default case the text, null included, passes
        /// through with true.
        /// </summary>
        public bool ValidateParse(DataType type, string valueInApp, object defaultValue, ref object returnValue)
        {
            try
            {
                switch (type)
                {
                    case DataType.Int:
                        returnValue = int.Parse(valueInApp);
                        break;
                    case DataType.Bool:
                        returnValue = bool.Parse(valueInApp);
                        break;
                    case DataType.DateTime:
                        // DateTime.Parse uses the current culture, so the same text can parse
                        // differently on differently configured machines.
                        returnValue = DateTime.Parse(valueInApp);
                        break;
                    case DataType.TimeSpan:
                        returnValue = TimeSpan.Parse(valueInApp);
                        break;
                    case DataType.Version:
                        returnValue = new Version(valueInApp);
                        break;
                    default:
                        returnValue = valueInApp;
                        break;
                }
                return true;
            }
            catch (Exception)
            {
                returnValue = defaultValue;
                return false;
            }
        }
    }
}
