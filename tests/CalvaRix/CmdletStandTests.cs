using System;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using Xunit;

namespace Tests.CalvaRix
{
    /// <summary>
    /// The groups that need a host, run as an administrator builds a stand, in one pwsh session behind the licence
    /// (SignedInService): a data centre and cluster, a host (the host agent stand-in, stubs/HostAgent, on a free
    /// port, with the option UseSecureConnectionWithServers false for its plain HTTP), an NFS data domain attached,
    /// a VM added, started, stopped, a template made of it, a pool of that template, then all removed again.
    /// Each step prints a line; the tests read their group's lines.
    /// </summary>
    public class CliStand : IDisposable
    {
        public readonly string Output;

        public CliStand()
        {
            VdcOption secure = DbFacade.Instance.GetVdcOptionByName(ConfigValues.UseSecureConnectionWithServers.ToString(), "general");
            string secureValue = secure.option_value;
            secure.option_value = "false";
            DbFacade.Instance.UpdateVdcOption(secure);
            // the administrator's MAC pool for the VMs (empty as installed), read when the service starts
            VdcOption macs = DbFacade.Instance.GetVdcOptionByName(ConfigValues.MacPoolRanges.ToString(), "general");
            string macsValue = macs.option_value;
            macs.option_value = "00:1a:4a:16:8c:00-00:1a:4a:16:8f:ff";
            DbFacade.Instance.UpdateVdcOption(macs);
            try
            {
                using (global::Tests.BllHosts.HostAgentProcess agent = new global::Tests.BllHosts.HostAgentProcess("telvatix"))
                using (SignedInService service = new SignedInService())
                {
                    Output = service.Run("$agentPort = " + agent.Port + "\n" + Script);
                }
            }
            finally
            {
                secure.option_value = secureValue;
                DbFacade.Instance.UpdateVdcOption(secure);
                macs.option_value = macsValue;
                DbFacade.Instance.UpdateVdcOption(macs);
            }
        }

        // T runs a step and prints its label with what came back (or the error)
        const string Script =
            "function T($label, $step) { $r = & $step 2>&1; [Console]::Out.WriteLine($label + ' ' + (($r | ForEach-Object { if ($_ -is [Management.Automation.ErrorRecord]) { 'ERR ' + $_.Exception.Message.Split(\"`n\")[0] } else { \"$_\" } }) -join ' ')) }\n" +
            "function Until($what, $step) { foreach ($i in 1..60) { $v = & $step; if ($v -eq $what) { break }; Start-Sleep 1 }; $v }\n" +
            "$dc = Add-DataCenter -Name \"cli-dc-$n\" -DataCenterType NFS -CompatibilityVersion $cv\n" +
            "$cl = Add-Cluster -ClusterName \"cli-cl-$n\" -DataCenterId $dc.DataCenterId -ClusterCpuName 'intel-qemu64' -CompatibilityVersion $cv\n" +
            "$s0 = Get-SystemStatistics\n" +
            // hosts: the CLI checks the address is not taken; 127.0.0.01 is the stand-in's 127.0.0.1
            "$h = Add-Host -Name \"cli-h-$n\" -Address 127.0.0.01 -RootPassword pw -Port $agentPort -HostType RHEV_H -HostClusterId $cl.ClusterID\n" +
            "T 'HOST' { Until 'Up' { (CalvaRix\\Get-Host -HostId $h.HostId).Status } }\n" +
            "$s1 = Get-SystemStatistics\n" +
            "T 'STATS' { \"hosts +$($s1.TotalHosts - $s0.TotalHosts) active +$($s1.ActiveHosts - $s0.ActiveHosts)\" }\n" +
            // storage domains
            "$sd = Add-StorageDomain -Storage \"127.0.0.1:/exports/cli-$n\" -HostId $h.HostId -DomainType Data -StorageType NFS -Name \"cli-sd-$n\"\n" +
            "T 'SD-ADDED' { (Get-StorageDomain -StorageDomainId $sd.StorageDomainId).Name -eq \"cli-sd-$n\" }\n" +
            "Attach-StorageDomain -StorageDomainId $sd.StorageDomainId -DataCenterId $dc.DataCenterId | Out-Null\n" +
            "T 'SD' { Until 'Active' { (Get-StorageDomain -StorageDomainId $sd.StorageDomainId -DataCenterId $dc.DataCenterId).Status } }\n" +
            // the domain's connection, piped with its data centre: detached from the host, then connected again
            "T 'SSC' { $c = Get-StorageServerConnections -DataCenterId $dc.DataCenterId; ($c | Detach-StorageServerConnection -HostId $h.HostId).Connection -eq $c.Connection; $c | Add-StorageServerConnection -HostId $h.HostId }\n" +
            // VMs
            "T 'VM-ADDED' { $script:vm = Add-Vm -TemplateObject (Get-Template | Where-Object Name -eq 'Blank') -HostClusterId $cl.ClusterID -Name \"cli-vm-$n\" -MemorySize 256 -StorageDomainId $sd.StorageDomainId; (Get-Vm -VmId $vm.VmId).Status }\n" +
            "T 'VM-DISK' { (Add-Disk -DiskObject (New-Disk -DiskSize 1 -Bootable) -VmObject $vm -StorageDomainId $sd.StorageDomainId) -ne $null }\n" +
            "T 'VM-DOWN' { Until 'Down' { (Get-Vm -VmId $vm.VmId).Status } }\n" +
            // the new disk's image is LOCKED while its task runs: started once it reads OK
            "T 'VM-DISK-OK' { Until 'OK' { ((Get-Vm -VmId $vm.VmId).GetDiskImages() | Select-Object -First 1).Status } }\n" +
            "T 'VM-START' { (Start-Vm -VmId $vm.VmId).Status }\n" +
            "T 'VM-STARTED' { Until 'Up' { (Get-Vm -VmId $vm.VmId).Status } }\n" +
            "T 'VM-STOP' { (Stop-Vm -VmId $vm.VmId).Status }\n" +
            "T 'VM-STOPPED' { Until 'Down' { (Get-Vm -VmId $vm.VmId).Status } }\n" +
            // templates
            "$tpl = Add-Template -MasterVmObject (Get-Vm -VmId $vm.VmId) -Name \"cli-tpl-$n\"\n" +
            "T 'TEMPLATE' { $t = Get-Template -TemplateId $tpl.TemplateId; $t.Name + ' ' + (Until 'OK' { (Get-Template -TemplateId $tpl.TemplateId).Status }) }\n" +
            // pools
            "T 'POOL-ADDED' { $script:pool = Add-VmPool -VmPoolName \"clip$n\" -PoolType Automatic -TemplateId $tpl.TemplateId -HostClusterId $cl.ClusterID -NumOfVms 1 -StorageDomainId $sd.StorageDomainId; $null -ne $script:pool }\n" +
            // read by its id: Get-VmPool with no id reads every pool of the db (other tests' too)
            "T 'POOL' { Get-VmPool -VmPoolId $pool.VmPoolId | ForEach-Object { $_.Name + ' ' + $_.PoolType } }\n" +
            // removed again, as far as the rules let; Get-Vm ends in 'No such vm' once a VM is gone
            "function Gone($id) { Until $true { try { $null = Get-Vm -VmId $id; $false } catch { $true } } | Out-Null }\n" +
            // the pool's VM (made from the template by a task, ImageLocked till it ends): detached once Down, removed, then the pool
            "T 'POOL-REMOVED' { $pvm = Get-Vm -PoolId $pool.VmPoolId; Until 'Down' { (Get-Vm -VmId $pvm.VmId).Status } | Out-Null; " +
            "Detach-Vm -VmId $pvm.VmId | Out-Null; Remove-Vm -VmId $pvm.VmId | Out-Null; Gone $pvm.VmId; Remove-VmPool -Name \"clip$n\" | Out-Null; 'done' }\n" +
            "T 'TEMPLATE-REMOVED' { Remove-Template -TemplateId $tpl.TemplateId | Out-Null; 'done' }\n" +
            "T 'VM-REMOVED' { Remove-Vm -VmId $vm.VmId | Out-Null; Gone $vm.VmId; 'done' }\n" +
            "T 'CLEAN' { Deactivate-StorageDomain -StorageDomainId $sd.StorageDomainId -DataCenterId $dc.DataCenterId | Out-Null; Suspend-Host -HostId $h.HostId | Out-Null; " +
            "Until 'Maintenance' { (CalvaRix\\Get-Host -HostId $h.HostId).Status } | Out-Null; Remove-DataCenter -DataCenterId $dc.DataCenterId | Out-Null; " +
            "Remove-Host -HostId $h.HostId | Out-Null; Remove-Cluster -ClusterId $cl.ClusterID | Out-Null; Remove-StorageDomain -StorageDomainId $sd.StorageDomainId -HostId $h.HostId -Force | Out-Null; 'done' }\n";

        public void Dispose()
        {
        }
    }

    public class CmdletStandTests : IClassFixture<CliStand>
    {
        readonly string output;

        public CmdletStandTests(CliStand stand)
        {
            output = stand.Output;
        }

        [Fact]
        public void Hosts_AddHostOfTheStandIn_ThenGetHost_ReadsItUp()
        {
            Assert.True(System.Text.RegularExpressions.Regex.IsMatch(output, "\nHOST [^\n]*Up\n"), output);
        }

        [Fact]
        public void SystemStatistics_AHostAdded_ThenGetSystemStatistics_CountsIt()
        {
            Assert.True(output.Contains("\nSTATS hosts +1 active +1\n"), output);
        }

        [Fact]
        public void StorageDomains_AddStorageDomainAndAttachIt_ThenGetStorageDomain_ReadsItActive()
        {
            Assert.True(output.Contains("\nSD-ADDED True\n"), output);
            Assert.True(output.Contains("\nSD Active\n"), output);
        }

        [Fact]
        public void StorageServerConnections_DetachAndAddAPipedConnectionOfTheDataCentre_OnTheHostGiven()
        {
            Assert.True(output.Contains("\nSSC True True\n"), output);
        }

        [Fact]
        public void Vms_AddVmWithADisk_StartVm_StopVm_RemoveVm_GetVmReadsEachState()
        {
            Assert.True(output.Contains("\nVM-ADDED Down\n"), output);
            Assert.True(output.Contains("\nVM-DOWN Down\n"), output);
            Assert.True(output.Contains("\nVM-STARTED Up\n"), output);
            Assert.True(output.Contains("\nVM-STOPPED Down\n"), output);
            Assert.True(output.Contains("\nVM-REMOVED done\n"), output);
        }

        [Fact]
        public void Templates_AddTemplateOfTheVm_ThenGetTemplate_ReadsIt()
        {
            Assert.True(System.Text.RegularExpressions.Regex.IsMatch(output, "\nTEMPLATE cli-tpl-[0-9a-f]{8} OK\n"), output);
        }

        [Fact]
        public void Pools_AddVmPoolOfTheTemplate_ThenGetVmPool_ListsIt()
        {
            Assert.True(System.Text.RegularExpressions.Regex.IsMatch(output, "\nPOOL clip[0-9a-f]{8} Automatic\n"), output);
        }
    }
}
