using VdcUtils;
using System.Data.SqlTypes;

namespace VdcUtils
{
    /// <summary>
    /// Determines the behaviour of the particular option on X2007 (specifically, on XScripts) 
    /// </summary>
    public enum OptionBehaviour
    {
        /// <summary>
        /// The option contains secure string. e.g. certificate passwords.
        /// </summary>
        Password,
        
        /// <summary>
        /// The option contains path which needs validation
        /// </summary>
        Path,
        
        /// <summary>
        /// The option is defined ad comma-separated array. The default behaviour should be split by commas. If you need to map the objects to certain X2007 objects you should use the merge functionality.
        /// </summary>
        CommaSeparatedStringArray,

        /// <summary>
        /// the value (string[]) will be concatenated or split according to the operation mode (setup/upgrade)
        /// <remarks>originated for ENGINE_FIREWALL_MANAGER option. The option is affected by the operation mode because during upgrade the option may contain the older value. therefore, upon upgrade we need to add the new value to it
        /// </remarks>
        /// </summary>
        ValueDependent,

        /// <summary>
        /// The option is defined ad comma-separated array of versions to use in the Engine's database.
        /// </summary>
        CommaSeparatedVersionArray
    }
}
