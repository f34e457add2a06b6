using System;
using VdcDAL.DbBroker.Generic;
using Xunit;

namespace Tests.CalvaRix
{
    /// <summary>
    /// Per group of cmdlets, in pwsh 7.6.10 against the backend service over WCF, behind the licence (see
    /// SignedInService): a cmdlet that changes something and one that reads it back; each removes what it adds.
    /// </summary>
    public class CmdletGroupTests : IClassFixture<SignedInService>
    {
        /// <summary>
        /// One service is shared by every test of this class, so each script removes what it adds
        /// and names it with $n.
        /// </summary>
        readonly SignedInService service;

        public CmdletGroupTests(SignedInService service)
        {
            this.service = service;
        }

        /// <summary>
        /// Fails the test unless the output carries the licence refusal line. The configuration
        /// test calls service.Run directly and so does not need that line.
        /// </summary>
        string Run(string script)
        {
            string output = service.Run(script);
            Assert.Contains("REFUSED ERROR_LICENSE_NO_LICENSE", output);
            return output;
        }

        [Fact]
        public void DataCentres_AddDataCenter_ThenGetDataCenter_ReadsItBack()
        {
            // $n and $cv are not set in the script. The patterns below expect $n as eight
            // lowercase hex digits.
            string output = Run(
                "$dc = Add-DataCenter -Name \"cli-dc-$n\" -DataCenterType NFS -CompatibilityVersion $cv -Description 'by the CLI'\n" +
                "Get-DataCenter -DataCenterId $dc.DataCenterId | ForEach-Object { 'DC ' + $_.Name + ' ' + $_.Type + ' ' + $_.Status + ' ' + $_.Description }\n" +
                "Remove-DataCenter -DataCenterId $dc.DataCenterId | Out-Null\n" +
                "Get-DataCenter | Where-Object DataCenterId -eq $dc.DataCenterId | ForEach-Object { 'LEFT ' + $_.Name }\n");

            // A new data centre reads back as Uninitialized, with its type and description
            // unchanged.
            Assert.Matches("DC cli-dc-[0-9a-f]{8} NFS Uninitialized by the CLI", output);
            // A LEFT line is printed only if the data centre can still be found after its removal.
            Assert.DoesNotContain("LEFT ", output);
        }

        [Fact]
        public void Clusters_AddCluster_ThenSelectCluster_FindsItInItsDataCentre()
        {
            // The cluster is removed before its data centre, the reverse of the order they were
            // added in.
            string output = Run(
                "$dc = Add-DataCenter -Name \"cli-dc-$n\" -DataCenterType NFS -CompatibilityVersion $cv\n" +
                "$cl = Add-Cluster -ClusterName \"cli-cl-$n\" -DataCenterId $dc.DataCenterId -ClusterCpuName 'intel-qemu64' -CompatibilityVersion $cv\n" +
                "Select-Cluster \"name = cli-cl-$n\" | ForEach-Object { 'CL ' + $_.Name + ' ' + $_.CpuName + ' ' + ($_.DataCenterId -eq $dc.DataCenterId) }\n" +
                "$cl | Remove-Cluster | Out-Null; Remove-DataCenter -DataCenterId $dc.DataCenterId | Out-Null\n" +
                "Select-Cluster \"name = cli-cl-$n\" | ForEach-Object { 'LEFT ' + $_.Name }\n");

            // True is the DataCenterId comparison, so the cluster found by the search belongs to
            // the data centre just added.
            Assert.Matches("CL cli-cl-[0-9a-f]{8} intel-qemu64 True", output);
            Assert.DoesNotContain("LEFT ", output);
        }

        [Fact]
        public void Tags_AddTag_ThenGetTags_ListsIt()
        {
            // The tag is removed by piping the same name filter into Remove-Tag. Nothing checks
            // afterwards that it is gone.
            string output = Run(
                "Add-Tag -Name \"cli-t-$n\" -Description 'by the CLI' | Out-Null\n" +
                "Get-Tags | Where-Object Name -eq \"cli-t-$n\" | ForEach-Object { 'TAG ' + $_.Name + ' ' + $_.Description }\n" +
                "Get-Tags | Where-Object Name -eq \"cli-t-$n\" | Remove-Tag | Out-Null\n");

            Assert.Matches("TAG cli-t-[0-9a-f]{8} by the CLI", output);
        }

        [Fact]
        public void Bookmarks_AddBookmark_ThenGetBookmark_ReadsItBack()
        {
            string output = Run(
                "Add-Bookmark -Name \"cli-b-$n\" -Value 'Vms: status = up' | Out-Null\n" +
                "Get-Bookmark -Name \"cli-b-$n\" | ForEach-Object { 'BM ' + $_.Name + ' ' + $_.Value }\n" +
                "Remove-Bookmark -BookmarkName \"cli-b-$n\" | Out-Null\n" +
                "Get-Bookmark | Where-Object Name -eq \"cli-b-$n\" | ForEach-Object { 'LEFT ' + $_.Name }\n");

            Assert.Matches("BM cli-b-[0-9a-f]{8} Vms: status = up", output);
            Assert.DoesNotContain("LEFT ", output);
        }

        // a role with one action, given to the signed-in user (a permission), read back among the user's roles
        [Fact]
        public void UsersAndRoles_AddRoleAndAttachItToTheUser_ThenGetRolesOfTheUser_ListsIt()
        {
            // $me is the signed-in user from the session. With 2>&1, errors from Attach-Role come
            // out as ATTACHED lines, which nothing asserts. The role is detached before it is
            // removed.
            string output = Run(
                "$me = [VdcUtils.SessionContainer]::Instance.GetData('VdcUser')\n" +
                "$role = Add-Role -Name \"cli-r-$n\" -ActionIdList ([Collections.Generic.List[VdcCommon.VdcAction.VdcActionType]]@('RunVm'))\n" +
                "Attach-Role -RoleId $role.Id -ElementId $me.UserId 2>&1 | ForEach-Object { 'ATTACHED ' + $_ }\n" +
                "Get-Roles -ElementId $me.UserId | ForEach-Object { 'ROLE ' + $_.Name }\n" +
                "Get-User -UserId $me.UserId | ForEach-Object { 'USER ' + $_.UserName + ' ' + $_.Domain }\n" +
                "Detach-Role -RoleId $role.Id -ElementId $me.UserId | Out-Null; Remove-Role -RoleId $role.Id | Out-Null\n" +
                "Get-Roles | Where-Object Name -eq \"cli-r-$n\" | ForEach-Object { 'LEFT ' + $_.Name }\n");

            Assert.Matches("ROLE cli-r-[0-9a-f]{8}", output);
            // The signed-in user already holds SuperUser, so the new role is listed beside it.
            Assert.Contains("ROLE SuperUser", output);
            Assert.Contains("USER admin vdc.local", output);
            Assert.DoesNotContain("LEFT ", output);
        }

        // actions write the audit log under the signed-in user; the event search finds their entries
        [Fact]
        public void Events_ADataCentreAddedAndRemoved_ThenSelectEvent_FindsBothEventsWithTheUser()
        {
            string output = Run(
                "$dc = Add-DataCenter -Name \"cli-ev-$n\" -DataCenterType NFS -CompatibilityVersion $cv\n" +
                "Remove-DataCenter -DataCenterId $dc.DataCenterId | Out-Null\n" +
                "Select-Event \"Events: message = *cli-ev-$n*\" | ForEach-Object { 'EV ' + $_.UserName + ' ' + $_.Message }\n");

            // Adding and removing a data centre are both logged as storage pool events under the
            // user admin.
            Assert.Matches("EV admin System add storage pool: data center cli-ev-[0-9a-f]{8}", output);
            Assert.Matches("EV admin System remove storage pool: data center cli-ev-[0-9a-f]{8}", output);
        }

        // the service reads its options at its start: a value set shows after the configuration is read again
        [Fact]
        public void ConfigurationValues_SetConfigurationValue_ThenGetConfigurationValue_AfterTheOptionsAreReadAgain()
        {
            // ReadOptions is handed to the fixture here. Worked example: if $old is 50, SET writes
            // 51, RUNNING prints 0 until the options are read again, READ prints 1, and BACK
            // prints 0 after 50 is written back.
            string output = service.Run(
                "$old = Get-ConfigurationValue -OptionName MaxVmsInPool\n" +
                "'SET ' + (Set-ConfigurationValue -OptionName MaxVmsInPool -OptionValue ($old + 1))\n" +
                "'RUNNING ' + ((Get-ConfigurationValue -OptionName MaxVmsInPool) - $old); Pause\n" +
                "'READ ' + ((Get-ConfigurationValue -OptionName MaxVmsInPool) - $old)\n" +
                "Set-ConfigurationValue -OptionName MaxVmsInPool -OptionValue $old | Out-Null; Pause\n" +
                "'BACK ' + ((Get-ConfigurationValue -OptionName MaxVmsInPool) - $old)\n",
                ReadOptions);

            Assert.Contains("SET True", output);
            Assert.Contains("RUNNING 0", output);
            Assert.Contains("READ 1", output);
            Assert.Contains("BACK 0", output);
        }

        /// <summary>
        /// A new DBConfigUtils makes later reads of Config take their values from the database
        /// again.
        /// </summary>
        static void ReadOptions()
        {
            // as the service's start does (Backend.Initialize)
            global::VdcUtils.Config.ConfigUtils = new DBConfigUtils();
        }
    }
}
