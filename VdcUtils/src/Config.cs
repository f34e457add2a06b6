/*
 * Static entry point for configuration reads: GetValue forwards to the replaceable ConfigUtils
 * instance, which starts as an AppConfigUtils, and uses version "general" when none is given.
 */
namespace VdcUtils
{
    public static class Config
    {
        static IConfigUtilsInterface _configUtils = new AppConfigUtils();

        /// <summary>
        /// A util for getting configuration values
        /// </summary>
        public static IConfigUtilsInterface ConfigUtils {
            get {
                return _configUtils;
            }
            // Assigning here redirects every later Config.GetValue call; the field is not guarded
            // by any lock.
            set {
                _configUtils = value;
            }
        }

        public const string DefaultConfigurationVersion = "general";

        public static T GetValue<T>(ConfigValues value)
        {
            return GetValue<T>(value, DefaultConfigurationVersion);
        }

        public static T GetValue<T>(ConfigValues value, string version)
        {
            return ConfigUtils.GetValue<T>(value, version);
        }
    }
}
