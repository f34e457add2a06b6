/*
 * Keeps an in-memory copy of option rows read through DbFacade, keyed first by option name and
 * then by version, and turns each stored text value into a typed object. Creating an instance
 * reloads the whole static cache, which all instances share. GetValue<T> reads from that cache
 * and, on a miss, builds the declared default instead. SetValue writes one row to the database and
 * then recomputes its cached entry. Each conversion first applies an optional behaviour tied to
 * the option, then converts the result to the option's declared type.
 */
using System;
using System.Collections.Generic;
using VdcUtils;

namespace VdcDAL.DbBroker.Generic
{
    public class DBConfigUtils : ConfigUtilsBase
    {

        //<cacheName, <version, value>>
        static readonly Dictionary<string, Dictionary<string, object>> _vdcOptionCache = new Dictionary<string, Dictionary<string, object>>();

        /// <summary>
        /// Empties the cache, then adds every row in the order DbFacade returns them; a later row
        /// with the same name and version replaces the earlier one. GetValue reads this same cache
        /// for Password and ValueDependent options, so during a reload such an option sees only the
        /// rows already added earlier in this loop.
        /// </summary>
        private static void RefreshVdcOptionCache()
        {
            _vdcOptionCache.Clear();
            List<VdcOption> options = DbFacade.Instance.GetAllFrom_VdcOption();
            foreach (var option in options)
            {
                Dictionary<string, object> versionDict;
                if (!_vdcOptionCache.TryGetValue(option.option_name, out versionDict))
                {
                    versionDict = new Dictionary<string, object>();
                    versionDict.Add(option.version, GetValue(option));
                    _vdcOptionCache.Add(option.option_name, versionDict);                    
                }
                else
                {
                    versionDict[option.version] = GetValue(option);
                }
            }
        }

        /// <summary>
        /// Returns the raw option_value unchanged when ParseEnumValue returns false. Otherwise its
        /// outputs give the target type, the default used when the stored value is null, and an
        /// optional behaviour attribute that is applied before the final type conversion.
        /// </summary>
        private static object GetValue(VdcOption option)
        {
            Type type;
            object defaultValue;
            OptionBehaviourAttribute attribute;
            
            object returnValue = option.option_value;
            if (ParseEnumValue(option.option_name, out type, out defaultValue, out attribute))
            {
                if (option.option_value == null)
                {
                    returnValue = defaultValue;
                }

                if (attribute != null)
                {                    
                    switch (attribute.Behaviour)
                    {
                        case OptionBehaviour.CommaSeparatedStringArray:
                            returnValue = ((string)returnValue).Split(',');
                            break;

                        case OptionBehaviour.Password:
                            Dictionary<string, object> optionDict = null;
                            object certFingerprint = null;
                            // The fingerprint comes from the cached general version when present,
                            // or else is read straight from the database; if neither source has
                            // it, the error is logged and thrown.
                            if (!_vdcOptionCache.TryGetValue(ConfigValues.CertificateFingerPrint.ToString(), out optionDict) ||
                                !optionDict.TryGetValue("general", out certFingerprint))
                            {
                                VdcOption certFingerprintOption =
                                    DbFacade.Instance.GetVdcOptionByName(
                                        ConfigValues.CertificateFingerPrint.ToString(),
                                        "general");

                                if (certFingerprintOption == null)
                                {
                                    QLogger.Instance.Error("Failed to find encrypt/decrypt certificate finger print.");
                                    throw new Exception("Failed to find encrypt/decrypt certificate finger print.");
                                }

                                certFingerprint = certFingerprintOption.option_value;
                            }
                            string error;
                            returnValue = ObvoNor.EncryptionUtils.Decrypt(returnValue.ToString(), certFingerprint.ToString(), out error);
                            if(error != string.Empty)
                            {
                                string errMsg = string.Format("Failed to decrypt {0}\n{1}.",
                                                              option.option_name, error);
                                QLogger.Instance.Error(errMsg);
                                throw new Exception(errMsg);
                            }                            
                            break;

                        case OptionBehaviour.Path:
                            // A rooted path is kept as is; a relative one is joined to the
                            // directory part of the application base directory, so "logs" with a
                            // base of C:\app\bin\ becomes C:\app\bin\logs.
                            returnValue = System.IO.Path.IsPathRooted((string)returnValue) ?
                                            (string)returnValue :
                                            System.IO.Path.Combine(System.IO.Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory), (string)returnValue);
                            break;

                        case OptionBehaviour.ValueDependent:
                            // The option named by DependentOn holds a text value, say "Foo"; with
                            // a RealValue of "Bar", the general value of the option named "FooBar"
                            // becomes the result. If either lookup misses, the value from the
                            // steps above is kept.
                            if (!_vdcOptionCache.TryGetValue(attribute.DependentOn.ToString(), out optionDict))
                                break;

                            string dependentOnRealOptionValue = (string) optionDict["general"];

                            if (!_vdcOptionCache.TryGetValue(string.Format("{0}{1}", dependentOnRealOptionValue, attribute.RealValue), out optionDict))
                                break;

                            returnValue = optionDict["general"];
                            break;

                        case OptionBehaviour.CommaSeparatedVersionArray:
                            // A value of "3.0,x,3.1" yields the set {3.0, 3.1}: "x" is logged and
                            // skipped, and duplicate versions collapse into one entry.
                            HashSet<Version> set = new HashSet<Version>();
                            foreach(string s in returnValue.ToString().Split(','))
                            {
                                try
                                {
                                    set.Add(new Version(s));
                                }
                                catch {
                                    QLogger.Instance.ErrorFormat("Could not parse version {0} for config value {1}",
                                                                 s, option.option_name);
                                }
                            }
                            returnValue = set;
                            break;
                    }
                }

                try
                {
                    // Strings and value types go through Convert.ChangeType, and any other type is
                    // built through a constructor that takes the value as its one argument. On
                    // failure the error is logged and a non-null default replaces the value; with
                    // a null default, the value from the steps above is returned.
                    if (type.Equals(typeof(string)) || type.IsValueType)
                    {
                        returnValue = Convert.ChangeType(returnValue, type);
                    }
                    else
                    {
                        returnValue = Activator.CreateInstance(type, returnValue);
                    }
                }
                catch
                {
                    QLogger.Instance.ErrorFormat("Could not parse option {0} value.", option.option_name);
                    if (defaultValue != null)
                    {
                        returnValue = defaultValue;
                    }
                }
            }

            return returnValue;            
        }

        public DBConfigUtils()
        {
            // Every new instance clears and reloads the static cache that all instances share.
            RefreshVdcOptionCache();
        }

        /// <summary>
        /// Reads the stored row, writes the new text back to the database, then recomputes the
        /// cached typed value for that name and version. A failure while updating the cache is only
        /// logged, so the database keeps the new value.
        /// </summary>
        protected override void SetValue(string name, string value, string version)
        {
            VdcOption opt = DbFacade.Instance.GetVdcOptionByName(name, version);
            opt.option_value = value;
            DbFacade.Instance.UpdateVdcOption(opt);
            try
            {
                _vdcOptionCache[opt.option_name][version] = GetValue(opt);
            }
            catch
            {
                QLogger.Instance.ErrorFormat("Could not update option {0} in cache.", name);
            }
        }

        /// <summary>
        /// Maps the DataType to a type argument and always reads version "general". Enum.Parse
        /// throws if the name is not a ConfigValues member, and any DataType not listed is read as
        /// a string.
        /// </summary>
        protected override object GetValue(DataType type, string name, object defaultValue)
        {
            QLogger.Instance.WarnFormat("Using old GetValue for {0}.", name);
            ConfigValues result = (ConfigValues)Enum.Parse(typeof(ConfigValues), name);
            switch (type)
            {
                case DataType.Bool:
                    return GetValue<bool>(result, "general");
                case DataType.DateTime:
                    return GetValue<DateTime>(result, "general");
                case DataType.Int:
                    return GetValue<int>(result, "general");
                case DataType.Version:
                    return GetValue<Version>(result, "general");
                default:
                    return GetValue<string>(result, "general");
            }
        }

        /// <summary>
        /// A cache hit returns the stored object cast to T, so T must match the type GetValue
        /// produced for that option, or the cast throws.
        /// </summary>
        public override T GetValue<T>(ConfigValues name, string version)
        {
            T returnValue;
            Dictionary<string, object> versionDict;
            
            if (_vdcOptionCache.TryGetValue(name.ToString(), out versionDict) && versionDict.ContainsKey(version))
            {
                returnValue = (T)versionDict[version];   
            }
            else
            {
                // On a cache miss, the declared default is computed and logged; a null default
                // is logged as empty.
                returnValue = (T)GetValue(new VdcOption { option_name = name.ToString(), option_value = null });
                QLogger.Instance.DebugFormat("Didn't find the value of {0} in DB - using default: {1}", name, returnValue);
            }
            return returnValue;
        }
    }
}
