/*
 * Runs a VM search through the PSCmdletWithSearch base. SearchVms first makes sure the query text
 * starts with a "vm" or "vms" prefix, then calls Search with SearchType.VM. The
 * WriteConcreteObject override wraps each result in a CLIVm before writing it.
 */
namespace CalvaRix
{
    using System.Linq;
    using System.Management.Automation;

    using VdcBLL = VdcFrontend.Frontend;
    using VdcCommon;
    using VdcCommon.Interfaces;
    using VdcCommon.VdcAction;
    using VdcCommon.VdcQueries;
    using VdcDAL;

    [Cmdlet(VerbsCommon.Select, "Vm", DefaultParameterSetName = DEFAULT_PARAM_SET)]
    public class PSCmdlet_Select_vm : PSCmdletWithSearch
    {
        #region CmdletBase<CLITemplate> Implementation

        protected override string getErrorType()
        {
            return "UnableToSelectVm";
        }

        protected override void QProcessRecord()
        {
            switch (ParameterSetName)
            {
                case DEFAULT_PARAM_SET:
                    SearchVms();
                    break;
                default:
                    // Any other parameter set does nothing and raises no error.
                    break;
            }
        }

        private void SearchVms()
        {
            //add vm/vms search prefix
            string str = SearchText.Trim().Split(new char[] {':',' '})[0].ToLower();
            // The first token before a colon or space is lower-cased and checked. "status = up"
            // gets the prefix and becomes "vms: status = up", while "VMs: name=x" is left as it
            // is.
            if (str != "vm" && str != "vms")
                SearchText = "vms: " + SearchText;

            Search(SearchType.VM);
        }

        protected override void WriteConcreteObject(SearchType searchType, IVdcQueryable res)
        {
            // Each result is cast to VM, so a non-VM result would throw InvalidCastException.
            base.WriteObject(new CLIVm((VM)res));
        }

        #endregion
    }
}
