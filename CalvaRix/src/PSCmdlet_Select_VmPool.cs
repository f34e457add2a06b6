/*
 * Searches VM pools through the inherited Search. Unless the text already starts with the keyword
 * "pool" or "pools", it is prefixed with "pools: ". For example, "name=p1" becomes "pools:
 * name=p1", while "Pools: name=p1" is left as is. Each result is wrapped in a CLIVmPool together
 * with whether the pool has free VMs.
 */
using System;
using System.Management.Automation;
using CalvaRix.Extentions.Validation;
using VdcCommon.Interfaces;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Select, "VmPool", DefaultParameterSetName = "details")]
    public class PSCmdlet_Select_VmPool : PSCmdletWithSearch
    {
        protected override string getErrorType()
        {
            return "UnableToSelectVmPools";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case "details":
                    SearchVmPools();
                    break;
            }
        }

        private void SearchVmPools()
        {
            // Only the first token before ':' or a space is compared, after lowercasing.
            string keyword = SearchText.Trim().Split(new char[] { ':', ' ' })[0].ToLower();
            if (keyword != "pool" && keyword != "pools")
            {
                SearchText = "pools: " + SearchText;
            }
            Search(SearchType.VmPools);
        }

        protected override void WriteConcreteObject(SearchType searchType, IVdcQueryable res)
        {
            if (res != null)
            {
                vm_pools pool = (vm_pools)res;
                WriteObject(new CLIVmPool(pool, CLIVmPoolCmdlet.HasFreeVms(pool)));
            }
        }
    }
}
