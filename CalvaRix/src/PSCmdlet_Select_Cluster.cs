/*
 * Select-Cluster cmdlet: it makes sure the search text targets clusters, runs the shared search,
 * and wraps each result as a CLICluster.
 */
using System;
using System.Linq;
using System.Management.Automation;
using VdcDAL;
using VdcCommon.Interfaces;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Select, "Cluster", DefaultParameterSetName = "details")]
    public class PSCmdlet_Select_Cluster : PSCmdletWithSearch
    {

        protected override String getErrorType()
        {
            return "UnableToSelectCluster";
        }

        protected override void QProcessRecord()
        {
            // Takes the first word before any colon or space, e.g. "Clusters: name=a" gives
            // "clusters", so no prefix is added; "name=a" gives "name=a" and becomes "cluster:
            // name=a".
            string cell = SearchText.Trim().Split(new char[] { ':', ' ' })[0].ToLower();

            if (!cell.Equals("cluster") && !cell.Equals("clusters"))
            {
                SearchText = "cluster: " + SearchText;
            }
            Search(SearchType.Cluster);
        }

        protected override void WriteConcreteObject(SearchType searchType, IVdcQueryable res)
        {
            // Each result is assumed to be a VDSGroup; another type would fail the cast.
            WriteObject(new CLICluster((VDSGroup)res));
        }

    }
}
