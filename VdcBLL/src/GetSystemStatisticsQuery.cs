/*
 * Gathers counts of VMs, hosts, users and storage domains from the database into one dictionary
 * with eleven fixed keys, which becomes the query's return value. Each count comes from one
 * GetSystemStatisticsValue call that takes an entity kind and a comma-separated status list. The
 * call with an empty list is used as the total. Down counts are derived by subtraction rather than
 * read from the database.
 */
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    internal class GetSystemStatisticsQuery : QueriesCommandBase
    {
        internal GetSystemStatisticsQuery(GetSystemStatisticsQueryParameters parameters)
            : base(parameters) { }

        public Dictionary<string, int> getSystemStatistics()
        {
            Dictionary<string, int> values = new Dictionary<string, int>();
            int total_vms = DbFacade.Instance.GetSystemStatisticsValue("VM", "");
            // The status codes are joined into the single string "1,2,3,6,9,10,16,4,7" and passed
            // as one argument.
            int active_vms = DbFacade.Instance.GetSystemStatisticsValue("VM", string.Join(",", new string[]{ "1",
                                                                                                            "2",
                                                                                                            "3",
                                                                                                            "6",
                                                                                                            "9",
                                                                                                            "10",
                                                                                                            "16",
                                                                                                            "4",
                                                                                                            "7"}));
            // Clamped at zero, so active above total gives 0 rather than a negative count; e.g.
            // total 10 and active 12 give 0.
            int down_vms = total_vms - active_vms < 0 ? 0 : total_vms - active_vms;
            int total_vds = DbFacade.Instance.GetSystemStatisticsValue("HOST", "");
            int active_vds = DbFacade.Instance.GetSystemStatisticsValue("HOST", string.Join(",", new string[] { "3",
                                                                                                               "9"}));
            int maintenance_vds = DbFacade.Instance.GetSystemStatisticsValue("HOST", "2");
            // Hosts neither active nor in status 2 count as down; e.g. total 5, active 3,
            // maintenance 1 give 1, and any negative result becomes 0.
            int down_vds = total_vds - active_vds - maintenance_vds < 0 ? 0 : total_vds - active_vds - maintenance_vds;

            int total_users = DbFacade.Instance.GetSystemStatisticsValue("USER", "");
            int active_users = DbFacade.Instance.GetSystemStatisticsValue("USER", "1");
            // These two counts use the kinds TSD and ASD rather than one shared kind with
            // different status lists.
            int total_storage_domains = DbFacade.Instance.GetSystemStatisticsValue("TSD", "");
            int active_storage_domains = DbFacade.Instance.GetSystemStatisticsValue("ASD", "3");

            // Each key is always written, so callers can read every one of the eleven keys without
            // checking.
            values["total_vms"] = total_vms;
            values["active_vms"] = active_vms;
            values["down_vms"] = down_vms;
            values["total_vds"] = total_vds;
            values["active_vds"] = active_vds;
            values["maintenance_vds"] = maintenance_vds;
            values["down_vds"] = down_vds;
            values["total_users"] = total_users;
            values["active_users"] = active_users;
            values["total_storage_domains"] = total_storage_domains;
            values["active_storage_domains"] = active_storage_domains;
            return values;
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = getSystemStatistics();
        }
    }
}
