/*
 * Reads typed configuration values from the application's appSettings section. GetValue<T> turns a
 * ConfigValues member into its name and lets ConfigUtilsBase.ParseEnumValue supply the declared
 * type, the default and any OptionBehaviourAttribute. It then picks a typed reader by that type,
 * and the attribute's behaviour can reshape a string result afterwards. The protected GetValue
 * looks a name up in AppSettings and falls back to the default when the key is missing or fails to
 * parse. Failures are logged through QLogger rather than thrown.
 */
using System.Collections.Specialized;
using System.Configuration;

namespace VdcUtils {
    public class AppConfigUtils : ConfigUtilsBase {
        static NameValueCollection AppSettings {
            get {
                return ConfigurationManager.AppSettings;
            }
        }

        /// <summary>
        /// T must match the type the chosen branch produces, for example List&lt;string&gt; for
        /// CommaSeparatedStringArray or HashSet&lt;Version&gt; for CommaSeparatedVersionArray. The
        /// final cast sits outside the try, so a mismatch throws InvalidCastException instead of
        /// being logged. When ParseEnumValue returns false, default(T) is returned.
        /// </summary>
        public override T GetValue<T> (ConfigValues configValue, string version)
        {
            System.Type dataTypeReturnValue;
            object defaultReturnValue;
            OptionBehaviourAttribute optionAttribute;
            object returnValue = default (T);

            string value = configValue.ToString();

            // Get a formatted string which is the real value of
            // the config value.
            if (ConfigUtilsBase.ParseEnumValue(value, out dataTypeReturnValue, out defaultReturnValue, out optionAttribute))
            {
                try {
                    // Read the actual value and put it in a strongly typed variable
                    if ((System.Type)typeof (int) == dataTypeReturnValue)
                    {
                        returnValue = getIntValue(value, (int)defaultReturnValue);
                    }
                    else if ((System.Type)typeof (bool) == dataTypeReturnValue)
                    {
                        returnValue = getBoolValue(value, (bool)defaultReturnValue);
                    }
                    else if ((System.Type)typeof (System.DateTime) == dataTypeReturnValue)
                    {
                        returnValue = getDateTimeValue(value, defaultReturnValue.ToString());
                    }
                    else if ((System.Type)typeof (System.Version) == dataTypeReturnValue)
                    {
                        returnValue = getVersionValue(value, new System.Version(defaultReturnValue.ToString()));
                    }
                    else
                    {
                        returnValue = getStringValue (value, defaultReturnValue.ToString());
                        if (optionAttribute != null)
                        {
                            string actualString;
                            switch (optionAttribute.Behaviour)
                            {
                            case OptionBehaviour.CommaSeparatedStringArray:
                                // Split keeps empty entries and surrounding spaces, so "a, b,"
                                // becomes "a", " b" and "".
                                returnValue = new
                                System.Collections.Generic.List<string>(returnValue.ToString().Split(new char[] {
                                    ','
                                }));
                                break;
                            case OptionBehaviour.Path:
                                returnValue = getPathValue(value, defaultReturnValue.ToString());
                                break;
                            case OptionBehaviour.ValueDependent:
                                // The dependency is read with the fixed version "general". Its
                                // text is prefixed to RealValue and the result is passed to
                                // getStringValue as the name: dependency "Prod" with RealValue
                                // "Url" gives "ProdUrl".
                                actualString = this.GetValue<string>(optionAttribute.DependentOn, "general");
                                returnValue = getStringValue(string.Format("{0}{1}", actualString, optionAttribute.RealValue), defaultReturnValue.ToString());
                                break;
                            case OptionBehaviour.CommaSeparatedVersionArray:
                                // The HashSet drops repeats, so "1.0,1.0,2.0" yields two versions.
                                // An entry the Version constructor rejects throws; the catch logs
                                // it and returnValue stays the plain string.
                                System.Collections.Generic.HashSet<System.Version> versions = new System.Collections.Generic.
                                HashSet<System.Version>();

                                foreach (string versionString in returnValue.ToString().Split (new char[] {
                                                                                                          ','
                                                                   })) {
                                    versions.Add(new System.
                                                 Version(versionString));
                                }
                                returnValue = versions;
                                break;
                            }
                        }
                    }
                }
                catch (System.Exception exc) {
                    // Logging replaces throwing here, so whatever returnValue held when the
                    // exception occurred is what the cast below receives.
                    QLogger.Instance.ErrorFormat("Could not parse config value {0} or default value. error: {1}", value, exc.Message);
                }
            }

            return (T)returnValue;
        }

        protected override void SetValue (string name, string value, string version)
        {
            throw new System.
                      NotImplementedException();
        }

        /// <summary>
        /// defaultValue must be non-null, because its ToString is used both as fallback text and in
        /// the log messages. value starts as defaultValue, so that is what comes back unless
        /// ValidateParse assigns it.
        /// </summary>
        protected override object GetValue (DataType type, string name, object defaultValue)
        {
            object value = defaultValue;
            string strValue = AppSettings[name];
            bool valueParsed;

            if (strValue == null) {
                // A missing key parses the default's own text, so defaults go through the same
                // type check. strValue stays null and prints as empty in the mismatch log below.
                valueParsed = ValidateParse(type, defaultValue.ToString(), defaultValue, ref value);
                QLogger.Instance.DebugFormat("Didn't find the value of {0} in the config file - using default: {1}", name, defaultValue.ToString());
            } else {
                valueParsed = ValidateParse(type, strValue, defaultValue, ref value);
            }
            if (!valueParsed) {
                QLogger.Instance.ErrorFormat("Found type mismatch reading the config file for name '{0}' value '{1}' - using default:'{2}'",
                                             name, strValue, defaultValue.ToString());
            }

            return value;
        }
    }
}
