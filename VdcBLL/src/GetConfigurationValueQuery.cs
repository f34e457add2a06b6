/*
 * Reads one configuration value for a requested version, using "general" when no version is given,
 * and returns it as an object.
 */
using System;
using VdcCommon.VdcQueries;
using VdcUtils;

namespace VdcBLL
{
    /// <summary>
    /// UI methods interface
    /// </summary>
    internal class GetConfigurationValueQuery : QueriesCommandBase
    {
        internal GetConfigurationValueQuery(GetConfigurationValueParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            string version = ((GetConfigurationValueParameters)Parameters).Version ?? "general";
            // The key is matched to a ConfigValues member by name ignoring case; a name with no
            // such member makes Enum.Parse throw.
            ConfigValues key = (ConfigValues)Enum.Parse(typeof(ConfigValues), ((GetConfigurationValueParameters)Parameters).ConfigValue.ToString(), true);
            QueryReturnValue.ReturnValue = Config.GetValue<object>(key, version);
        }
    }
}
