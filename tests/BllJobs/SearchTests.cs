using System.Collections.Generic;
using System.Linq;
using VdcBLL;
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;
using VdcDAL;
using Xunit;

namespace Tests.BllJobs
{
    /// <summary>
    /// The Search query over VMs, hosts and events made here: the search text goes through the
    /// syntax checker into SQL with DBEngine Postgres' paging (OFFSET/LIMIT), and the rows come back.
    /// </summary>
    [Collection("BllJobs")]
    public class SearchTests
    {
        private readonly BackendStart _backend;

        public SearchTests(BackendStart backend)
        {
            _backend = backend;
        }

        private SearchReturnValue Search(string text, SearchType type, int maxCount)
        {
            // MaxCount is the page size the search uses for its paging.
            VdcQueryReturnValue result = Backend.Instance.RunQuery(VdcQueryType.Search,
                new SearchParameters(text, type) { MaxCount = maxCount });
            // Fails the test unless the query gave a SearchReturnValue.
            return Assert.IsType<SearchReturnValue>(result);
        }

        private static List<string> Names(SearchReturnValue result)
        {
            // Sorted because the Postgres template takes no sort, so results are compared as
            // sorted name lists.
            return ((IEnumerable<IVdcQueryable>)result.ReturnValue).Select(o =>
                o is VM ? ((VM)o).vm_name : o is VDS ? ((VDS)o).vds_name : ((AuditLog)o).message).OrderBy(n => n).ToList();
        }

        [Fact]
        public void VmsHostsAndEventsAreFoundByTextAndPaged()
        {
            using (Rows rows = new Rows())
            {
                string p = rows.Prefix;
                rows.AddVm("-vm1", VMStatus.Down);
                rows.AddVm("-vm2", VMStatus.Up);
                rows.AddVm("-vm3", VMStatus.Down);
                rows.AddHost("-h1", VDSStatus.Up);
                rows.AddHost("-h2", VDSStatus.Maintenance);
                rows.AddEvent("-ev1");
                rows.AddEvent("-ev2");

                // The trailing * matches any ending; with the unique prefix only the three VMs
                // made here match.
                SearchReturnValue vms = Search("Vms: name = " + p + "*", SearchType.VM, 100);
                Assert.True(vms.Succeeded);
                Assert.True(vms.IsSearchValid);
                Assert.Equal(new[] { p + "-vm1", p + "-vm2", p + "-vm3" }, Names(vms));

                Assert.Equal(new[] { p + "-vm2" }, Names(Search("Vms: name = " + p + "* and status = up", SearchType.VM, 100)));

                // pages of two (DBEngine Postgres: OFFSET/LIMIT; its template takes no sort): page 2 holds the third VM
                List<string> page1 = Names(Search("Vms: name = " + p + "* page 1", SearchType.VM, 2));
                // With pages of two and three matching VMs, page 2 holds one row.
                List<string> page2 = Names(Search("Vms: name = " + p + "* page 2", SearchType.VM, 2));
                Assert.Equal(2, page1.Count);
                Assert.Single(page2);
                // Which VM lands on which page is not fixed without a sort, so the two pages are
                // checked as a union.
                Assert.Equal(new[] { p + "-vm1", p + "-vm2", p + "-vm3" }, page1.Concat(page2).OrderBy(n => n));
                // Page 3 starts past the third VM and must be empty.
                Assert.Empty(Names(Search("Vms: name = " + p + "* page 3", SearchType.VM, 2)));

                Assert.Equal(new[] { p + "-h1", p + "-h2" }, Names(Search("Hosts: name = " + p + "*", SearchType.VDS, 100)));
                Assert.Equal(new[] { p + "-h2" }, Names(Search("Hosts: name = " + p + "* and status = maintenance", SearchType.VDS, 100)));

                Assert.Equal(new[] { p + "-ev1", p + "-ev2" }, Names(Search("Events: message = " + p + "*", SearchType.AuditLog, 100)));
            }
        }

        [Theory]
        [InlineData("Vms: name > x", SearchType.VM)]
        [InlineData("Hosts: status = flying", SearchType.VDS)]
        [InlineData("Events: severity = loud", SearchType.AuditLog)]
        public void TextTheSyntaxCheckerRefusesGivesNoRowsAndMarksTheError(string text, SearchType type)
        {
            SearchReturnValue refused = Search(text, type, 100);
            Assert.False(refused.IsSearchValid);
            Assert.Empty((IEnumerable<IVdcQueryable>)refused.ReturnValue);
            // A refused search also leaves no rows, not an exception from the query.
            Assert.Contains("$", refused.ExceptionString);
        }
    }
}
