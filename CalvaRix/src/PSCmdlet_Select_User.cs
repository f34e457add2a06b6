/*
 * Runs a user selection through the PSCmdletWithSearch base class and writes each hit as a
 * CLIUser. When the caller gives no domain, the Domain getter fills itself on first read from the
 * first entry of the domain list query. Both the selection and the group helper therefore get a
 * domain even when none is passed. WriteConcreteObject turns each result into a CLIUser according
 * to its search type.
 */
using VdcCommon.Interfaces;
using VdcCommon.VdcQueries;
using System.Collections.Generic;
using System.Management.Automation;
using VdcDAL;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Select, NounList.User, DefaultParameterSetName = ParameterSetList.Details)]
    public class PSCmdlet_Select_User : PSCmdletWithSearch
    {
        string _domain;

        [Parameter(ParameterSetName = ParameterSetList.Details, ValueFromPipelineByPropertyName = true)]
        public string Domain
        {
            // The first successful lookup stores the domain in _domain, so later reads skip the
            // query; if the lookup fails, it runs again on the next read.
            get
            {
                // A domain given by the caller is kept; without one the first available domain
                // is queried.
                if (string.IsNullOrEmpty(_domain))
                {
                    // get first allowed domain
                    VdcQueryReturnValue QVRV = VdcFrontend.Frontend.RunQuery(VdcQueryType.GetDomainList, new VdcQueryParametersBase());
                    if (QVRV != null && QVRV.Succeeded)
                    {
                        List<string> domain = (List<string>)QVRV.ReturnValue;
                        // Stays empty when no domains are available or the query fails.
                        if (domain.Count > 0)
                        {
                            _domain = domain[0];
                        }
                    }
                }
                return _domain;
            }

            set { _domain = value; }

        }

        [Parameter(ParameterSetName = ParameterSetList.Details, ValueFromPipelineByPropertyName = true)]
        public SwitchParameter AD
        {
            get;
            set;
        }
        #region CmdLet Implimentation
        protected override string getErrorType()
        {
            return "UnableToSelectUser";
        }


        /// <summary>
        /// Only the Details set is handled; any other set name falls out of the switch to the
        /// invalid-set error.
        /// </summary>
        protected override void QProcessRecord()
        {
            switch(ParameterSetName)
            {
                case ParameterSetList.Details: 
                {
                    // Reading Domain here may run the domain list query before the selection
                    // starts.
                    SelectUsers(AD, Domain);
                    return;
                }
            }
            ThrowErrorInvalidParameterSet();
            return;
         }



        /// <summary>
        /// An empty or null expression searches every group in the domain with "*".
        /// </summary>
        private void SelectADGroups(string searchExpression)
        {
            // Example: domain "d" with expression "ops" gives the search text "ADGROUP@d:
            // name=ops".
            base.SearchText = string.Format("ADGROUP@{0}: name={1}", Domain, (string.IsNullOrEmpty(searchExpression))? "*" : searchExpression);
            Search(SearchType.AdGroup);
        }

        /// <summary>
        /// Result types follow the search type; any other type writes nothing.
        /// </summary>
        protected override void WriteConcreteObject(SearchType searchType, IVdcQueryable res)
        {
            switch (searchType)
            {
                case SearchType.AdUser:
                    WriteObject(new CLIUser((AdUser)res));
                    break;
                case SearchType.AdGroup:
                    WriteObject(new CLIUser((ad_groups)res));
                    break;
                case SearchType.DBUser:
                    WriteObject(new CLIUser((DbUser)res));
                    break;
            }
        }

        #endregion
    }
}
