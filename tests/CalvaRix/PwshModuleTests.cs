using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.CalvaRix
{
    /// <summary>
    /// The CLI's host is PowerShell 7.6.10 (pwsh, the dotnet tool): the cmdlets load with Import-Module of the
    /// built CalvaRix/bin/Debug/CalvaRix.dll, beside its CalvaRix.dll.config.
    /// </summary>
    public class PwshModuleTests
    {
        /// <summary>The checkout holding VDC.slnx, above the test assembly (or else above the working directory).</summary>
        internal static string RepoRoot()
        {
            // The folders above the test assembly are searched first, then those above the working
            // directory; the first folder holding VDC.slnx wins.
            foreach (string start in new[] { AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "VDC.slnx")))
                    {
                        return dir.FullName;
                    }
                }
            }
            throw new InvalidOperationException("VDC.slnx not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }

        internal static string ModulePath()
        {
            // The module must already be built in Debug; no other build output is looked at.
            return Path.Combine(RepoRoot(), "CalvaRix", "bin", "Debug", "CalvaRix.dll");
        }

        /// <summary>Runs a script in a fresh pwsh after Import-Module of the CLI (with the given settings file in
        /// place of CalvaRix.dll.config, when one is given); returns its output.</summary>
        internal static string RunPwsh(string script, string settingsFile = null)
        {
            // The pwsh installed as a dotnet tool under HOME is preferred; otherwise "pwsh" is
            // looked up on the PATH.
            string pwsh = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", ".dotnet", "tools", "pwsh");
            if (!File.Exists(pwsh))
            {
                pwsh = "pwsh";
            }
            // Each call gets its own script file name, so runs never overwrite each other's file.
            // The finally block deletes it.
            string file = Path.Combine(Path.GetTempPath(), "calvarix-" + Guid.NewGuid().ToString("N") + ".ps1");
            // This line comes before Import-Module, so the module reads its settings from the
            // given file and not from CalvaRix.dll.config.
            string settings = settingsFile == null ? "" : "[AppDomain]::CurrentDomain.SetData('APP_CONFIG_FILE', '" + settingsFile + "')\n";
            // Import-Module warns about cmdlet names whose verbs are not approved, such as
            // Login-User.
            File.WriteAllText(file, settings + "Import-Module '" + ModulePath() + "' -WarningAction SilentlyContinue\n" + script);
            try
            {
                var psi = new ProcessStartInfo(pwsh, "-NoProfile -NonInteractive -File \"" + file + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                using (Process p = Process.Start(psi))
                {
                    // Standard error is read to its end and dropped. Only standard output is
                    // returned, so a failing command shows up only as missing output.
                    string output = p.StandardOutput.ReadToEnd();
                    p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    return output;
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ImportModule_ListsTheCmdletsOfEveryGroup_AndReadsTheModuleSettings()
        {
            string output = RunPwsh(
                "(Get-Command -Module CalvaRix | ForEach-Object Name) -join ','\n" +
                "[AppDomain]::CurrentDomain.GetData('APP_CONFIG_FILE')\n");

            foreach (string cmdlet in new[] {
                "Login-User", "Logout-User", "Add-DataCenter", "Get-DataCenter", "Add-Cluster", "Select-Cluster",
                "Add-Host", "Get-Host", "Add-StorageDomain", "Get-StorageDomain", "Add-Vm", "Start-Vm", "Stop-Vm",
                "Remove-Vm", "Select-Vm", "Add-Template", "Get-Template", "Add-VmPool", "Get-VmPool", "Add-User",
                "Get-User", "Add-Role", "Get-Roles", "Add-Tag", "Get-Tag", "Add-Bookmark", "Get-Bookmark", "Select-Event",
                "Get-ConfigurationValue", "Set-ConfigurationValue", "Get-SystemStatistics" })
            {
                // The commas around each name make it match a whole name: Get-Tag does not match
                // inside Get-Tags. Only the first output line is searched.
                Assert.Contains("," + cmdlet + ",", "," + output.Split('\n')[0].Trim() + ",");
            }
            // The second line shows that, when no settings file is given, the module reads its own
            // DLL path plus ".config".
            Assert.Contains(ModulePath() + ".config", output);
        }
    }
}
