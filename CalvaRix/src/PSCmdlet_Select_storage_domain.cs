/*
 * Searches storage domains. The text gets a "storage: " prefix unless it already starts with
 * "storage" or "storages". The search then runs as a StorageDomain search, and each result is
 * written as a CLIStorageDomain.
 */
using System;
using System.Linq;
using System.Management.Automation;
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcCommon.Interfaces;

namespace CalvaRix
{
    /// <summary>
    /// Search utility for Storage Domains
    /// </summary>
    [Cmdlet(VerbsCommon.Select, "StorageDomain", DefaultParameterSetName = "details")]
    public class PSCmdlet_Select_storage_domain : PSCmdletWithSearch
    {
        #region PSCmdlet Members
        protected override string getErrorType()
        {
            return "UnableToSelectStorage";
        }

        protected override void QProcessRecord()
        {
            SearchStorageDomains();
        }
        #endregion

        #region Private Methods
        private void SearchStorageDomains()
        {
            string[] split = SearchText.Trim().Split(':', ' ');
            string firstToken = split[0].ToLower();

            // The check ignores case and accepts either word. So "Storages: name=d1" is left
            // unchanged, while "name=d1" becomes "storage: name=d1".
            if (firstToken != "storage" && firstToken != "storages")
                SearchText = "storage: " + SearchText;

            Search(SearchType.StorageDomain);
        }

        protected override void WriteConcreteObject(SearchType searchType, IVdcQueryable res)
        {
            WriteObject(new CLIStorageDomain((storage_domains)res));
        }
        #endregion
    }
}
