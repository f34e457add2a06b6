using System.Collections.Generic;
using VdcBLL;
using VdcCommon.VdcQueries;
using VdcDAL;
using Xunit;

namespace Tests.BllJobs
{
    /// <summary>The system statistics query: counts of VMs and hosts by status, before and after rows made here.</summary>
    [Collection("BllJobs")]
    public class StatisticsTests
    {
        private readonly BackendStart _backend;

        public StatisticsTests(BackendStart backend)
        {
            _backend = backend;
        }

        private Dictionary<string, int> Read()
        {
            VdcQueryReturnValue read = Backend.Instance.RunQuery(VdcQueryType.GetSystemStatistics,
                new GetSystemStatisticsQueryParameters(-1));
            Assert.True(read.Succeeded);
            return Assert.IsType<Dictionary<string, int>>(read.ReturnValue);
        }

        [Fact]
        public void VmsAndHostsAreCountedByStatus()
        {
            // Other rows may already exist, so each count is checked as the change from before.
            Dictionary<string, int> before = Read();
            Dictionary<string, int> after;
            using (Rows rows = new Rows())
            {
                rows.AddVm("-up", VMStatus.Up);
                rows.AddVm("-paused", VMStatus.Paused);
                rows.AddVm("-down", VMStatus.Down);
                rows.AddHost("-up", VDSStatus.Up);
                rows.AddHost("-maint", VDSStatus.Maintenance);
                rows.AddHost("-down", VDSStatus.NonResponsive);
                // Read inside the using block, while the rows still exist.
                after = Read();
            }

            Assert.Equal(3, after["total_vms"] - before["total_vms"]);
            // Up and Paused both count as active: 2 of the 3 VMs.
            Assert.Equal(2, after["active_vms"] - before["active_vms"]);
            Assert.Equal(1, after["down_vms"] - before["down_vms"]);
            Assert.Equal(3, after["total_vds"] - before["total_vds"]);
            Assert.Equal(1, after["active_vds"] - before["active_vds"]);
            Assert.Equal(1, after["maintenance_vds"] - before["maintenance_vds"]);
            // The NonResponsive host is the one counted in down_vds.
            Assert.Equal(1, after["down_vds"] - before["down_vds"]);
            Assert.Equal(before["total_users"], after["total_users"]);
            // Once Rows is disposed the counts match the first read again.
            Assert.Equal(before, Read());
        }
    }
}
