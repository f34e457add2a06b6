using System;
using System.IO;
using System.Linq;
using Tests.VdcFrontend;
using Xunit;

namespace Tests.CalvaRix
{
    /// <summary>The backend service started in-process on 127.0.0.1:296xx, and the CLI's settings
    /// (CalvaRix.dll.config) with its addresses moved there.</summary>
    public class PwshServiceFixture : IDisposable
    {
        readonly ServiceDomain service;
        public readonly string Settings = Path.Combine(Path.GetTempPath(), "calvarix-" + Guid.NewGuid().ToString("N") + ".config");

        public PwshServiceFixture()
        {
            File.WriteAllText(Settings, ServiceDomain.Ports(File.ReadAllText(PwshModuleTests.ModulePath() + ".config"), "296"));
            service = new ServiceDomain("296");
        }

        public void Dispose()
        {
            File.Delete(Settings);
            service.Dispose();
        }
    }

    /// <summary>
    /// The cmdlets in pwsh 7.6.10 against the running backend service, as a user runs them. The licence stays in
    /// force: the service refuses every sign-in, so Login-User is refused whatever the password, and every
    /// other cmdlet's own sign-in (the auto login) is refused the same way before it changes or reads anything.
    /// </summary>
    public class PwshServiceTests : IClassFixture<PwshServiceFixture>
    {
        readonly PwshServiceFixture fixture;

        public PwshServiceTests(PwshServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        // Runs each command in the session and prints one line per command: what went wrong, or "OK".
        string[] Run(params string[] commands)
        {
            string script = "$id = [guid]::NewGuid(); $cv = New-Object CalvaRix.CLICompatibilityVersion ([version]'2.2')\n" +
                string.Concat(commands.Select(c => "$Error.Clear(); " + c + " 2>$null | Out-Null; 'RESULT ' + (($Error | ForEach-Object { $_.Exception.Message.Split(\"`n\")[0] }) -join ' | ')\n"));
            return PwshModuleTests.RunPwsh(script, fixture.Settings).Split('\n').Where(l => l.StartsWith("RESULT ")).ToArray();
        }

        [Fact]
        public void LoginUser_IsRefusedByTheLicence_WithAWrongPasswordAndWithTheRightOne()
        {
            string[] results = Run("Login-User -UserName admin -Password wrong-password -Domain vdc.local",
                                   "Login-User -UserName admin -Password admin -Domain vdc.local");

            Assert.Equal(2, results.Length);
            Assert.All(results, r => Assert.Contains("error license no license", r));
        }

        // One command of each group that changes something and one that reads it back: each stops at its sign-in.
        [Theory]
        [InlineData("Add-DataCenter -Name \"dc-$id\" -DataCenterType NFS -CompatibilityVersion $cv", "Get-DataCenter")]
        [InlineData("Add-Cluster -ClusterName \"cl-$id\" -DataCenterId $id -ClusterCpuName 'Intel Xeon' -CompatibilityVersion $cv", "Select-Cluster")]
        [InlineData("Add-Host -Name \"h-$id\" -Address 127.0.0.1 -RootPassword pw", "CalvaRix\\Get-Host -HostId 1")]
        [InlineData("Add-StorageDomain -Storage '127.0.0.1:/exports/sd' -HostId 1 -DomainType Data -StorageType NFS -Name \"sd-$id\"", "Get-StorageDomain")]
        [InlineData("Add-Vm -VmId $id -Name \"vm-$id\"", "Get-Vm -VmId $id")]
        [InlineData("Remove-Template -TemplateId $id", "Get-Template")]
        [InlineData("Add-VmPool -VmPoolName \"p$($id.ToString('N').Substring(0,8))\" -PoolType Automatic -TemplateId $id -HostClusterId 1", "Get-VmPool")]
        [InlineData("Add-User -UserId $id -UserRoleId $id", "Get-User -UserId $id")]
        [InlineData("Add-Role -Name \"r-$id\" -ActionIdList ([Collections.Generic.List[VdcCommon.VdcAction.VdcActionType]]@('RunVm'))", "Get-Roles")]
        [InlineData("Add-Tag -Name \"t-$id\"", "Get-Tags")]
        [InlineData("Add-Bookmark -Name \"b-$id\" -Value 'Vms:'", "Get-Bookmark")]
        [InlineData("Add-EventSubscription -SubscriberId $id -EventName VDC_STOP -SubscriberAddress 'a@vdc.local'", "Select-Event -Max 5")]
        [InlineData("Set-ConfigurationValue -OptionName MaxVmsInPool -OptionValue 1000", "Get-ConfigurationValue -OptionName MaxVmsInPool")]
        public void GroupCmdlets_StopAtTheirSignIn_RefusedByTheLicence(string change, string read)
        {
            string[] results = Run(change, read);

            Assert.Equal(2, results.Length);
            // (a parameter that the backend validates asks for the sign-in first: "Failed to authenticate user login.")
            Assert.All(results, r => Assert.True(r.Contains("Login failed, Please check user credentials.") || r.Contains("Failed to authenticate user login."), r));
            Assert.Contains(results, r => r.Contains("error license no license"));
        }
    }
}
