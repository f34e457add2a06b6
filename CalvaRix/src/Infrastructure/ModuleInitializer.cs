// Written for the host (PowerShell 7, where the cmdlets load with Import-Module path/CalvaRix.dll): the
// settings VdcFrontend reads (VdcUtils.Config -> ConfigurationManager.AppSettings) come from
// CalvaRix.dll.config beside the assembly. PowerShell calls OnImport when the assembly is imported as a
// module; it points the AppDomain's APP_CONFIG_FILE at that file unless the host already set one that
// exists (.NET reads it at the first ConfigurationManager use; .NET Framework hosts keep their own).
using System.IO;
using System.Management.Automation;

namespace CalvaRix.Infrastructure
{
    public class ModuleInitializer : IModuleAssemblyInitializer
    {
        public void OnImport()
        {
            string configFile = typeof(ModuleInitializer).Assembly.Location + ".config";
            string current = System.AppDomain.CurrentDomain.GetData("APP_CONFIG_FILE") as string;
            if (File.Exists(configFile) && (string.IsNullOrEmpty(current) || !File.Exists(current)))
            {
                System.AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", configFile);
            }
        }
    }
}
