/*
 * Runs a text search against the backend and hands each hit to a writer that the subclass
 * supplies. A derived cmdlet sets SearchText, either directly or through the user and AD helpers,
 * and then calls Search. Search first checks the license product type through VerifySearch. It
 * then sends a single AD query, or pages through ordinary search results until Max is reached or a
 * short page comes back. SearchText is shared state: the helpers overwrite it before calling
 * Search, so after a call it no longer holds what the user passed. All results are gathered before
 * WriteConcreteObject is called for each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using VdcCommon.Interfaces;
using VdcDAL;
using VdcCommon.VdcQueries;
using VdcFrontend;
using VdcCommon.VdcAction;
using VdcUtils;

namespace CalvaRix
{
    public abstract class PSCmdletWithSearch : PSCmdlet
    {
        protected string _searchText = string.Empty;
        /// <summary>
        /// Backing field for Max. A value of 0 means no limit, and Search also uses it to decide
        /// between fixed paging and a single capped query.
        /// </summary>
        private int _max;

        /// <summary>
        /// gets or sets the expression that should be used in search
        /// </summary>
        [ValidateNotNullOrEmpty()]
        [Parameter(Position = 0, ParameterSetName = "details")]
        public string SearchText
        {
            get { return _searchText; }
            set { _searchText = value; }
        }

        /// <summary>
        /// Max left at 0 means no limit. A value above the configured MaxResultsPageSize also
        /// switches Search to page-by-page querying.
        /// </summary>
        [ValidatePattern(@"[1-9][0-9]*")]
        [Parameter(ParameterSetName = "details", Mandatory = false, ValueFromPipelineByPropertyName = true, HelpMessage = "number of events to select")]
        public int Max
        {
            get { return _max; }
            set { _max = value; }
        }

        /// <summary>
        /// Prefixes the backend's message with "Syntax Error : " and raises it as invalid data.
        /// </summary>
        protected void ThrowSearchSyntaxError(string error)
        {
            ThrowErrorInvalidData("Syntax Error : " + error, null);
        }

        /// <summary>
        /// Queries the license product type and lowercases it. If the query fails or returns null,
        /// supportedVersion stays empty, so a VmPools search is then rejected. Only VmPools is
        /// checked; every other search type passes through.
        /// </summary>
        protected void VerifySearch(SearchType searchType)
        {
            string supportedVersion = string.Empty;
            VdcQueryReturnValue returnValue = Frontend.RunQuery(
                VdcQueryType.GetLicenseProductType, new VdcQueryParametersBase());

            if (returnValue.ReturnValue != null && returnValue.Succeeded)
            {
                supportedVersion = ((string)returnValue.ReturnValue).ToLower();
            }

            switch (searchType)
            {
                case SearchType.VmPools:
                    {
                        if (!supportedVersion.Contains("desktop"))
                        {
                            ThrowErrorInvalidOperation("Search VM Pools operation is not supported on SVI installations.", null);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Splits SearchText on ':', space and '@'. If the first token is "user" or "users", only
        /// the first non-empty token after it is kept. Otherwise the whole text is prefixed with
        /// "Users: ".
        /// </summary>
        protected void SelectUsers(bool AD, string Domain)
        {
            string searchExpression = SearchText;
            // Split always returns at least one element, even for empty text, so the Length check
            // below always succeeds.
            string[] s = SearchText.Trim().Split(new char[] { ':', ' ', '@' });
            if (s.Length > 0)
            {
                string keyword = s[0].ToLower();
                if (keyword == "user" || keyword == "users")
                {
                    // Example: "Users: bob" splits into "Users", "", "bob". Skipping empty tokens
                    // leaves "bob". If no token follows, the result is the empty string.
                    searchExpression = s.Skip(1).FirstOrDefault(t => t.Length > 0) ?? string.Empty;
                }
                else
                {
                    searchExpression = "Users: " + SearchText;
                }
            }
            // The AD branch passes the untouched SearchText, not searchExpression.
            if (AD)
            {
                SelectADUsersAndGroups(SearchText, Domain);
            }
            else
            {
                SearchText = searchExpression;
                Search(SearchType.AdUser);
            }
        }

        /// <summary>
        /// Runs two separate searches, users first and then groups. Each one overwrites SearchText,
        /// so user results are written before group results.
        /// </summary>
        protected void SelectADUsersAndGroups(string searchExpression, string Domain)
        {
            SelectADUsers(searchExpression, Domain);
            SelectADGroups(searchExpression, Domain);
        }
        
        protected void SelectADGroups(string searchExpression, string Domain)
        {
            // Example: Domain "dom" with an empty expression gives "ADGROUP@dom: name=*". A
            // non-empty expression replaces the "*".
            SearchText = string.Format("ADGROUP@{0}: name={1}", Domain, string.IsNullOrEmpty(searchExpression) ? "*" : searchExpression);
            Search(SearchType.AdGroup);
        }

        protected void SelectADUsers(string searchExpression, string Domain)
        {
            // Same shape as the group query but matches on allnames. Empty input becomes "*", so
            // every user in the domain is requested.
            SearchText = string.Format("ADUSER@{0}: allnames={1}", Domain, string.IsNullOrEmpty(searchExpression) ? "*" : searchExpression);
            Search(SearchType.AdUser);
        }

        /// <summary>
        /// runs the search and writes the found entities
        /// </summary>
        protected void Search(SearchType searchType)
        {
            int pageNum = 1;
            String searchText = SearchText;
            // True when the caller already put "page " in the text (case-insensitive). Search then
            // sends that text once and adds no page numbers of its own.
            bool isPaging = SearchText.IndexOf("page ", 0, StringComparison.CurrentCultureIgnoreCase) >= 0;
            bool isAd = (SearchText.IndexOf("ADUSER", 0, StringComparison.CurrentCultureIgnoreCase) >= 0
                        || SearchText.IndexOf("ADGROUP", 0, StringComparison.CurrentCultureIgnoreCase) >= 0);
            bool continueSearch = true;
            // Example with a page size of 100: Max 0 or 250 loops over pages 1, 2, 3 and so on.
            // Max 50 sends one query with MaxCount 50.
            bool fixedPaging = (Max == 0 || Max > Config.GetValue<int>(ConfigValues.MaxResultsPageSize));
            List<IVdcQueryable> res = new List<IVdcQueryable>();

            VerifySearch(searchType);

            // By-pass paging for ad queries
            if (isAd && (searchType == SearchType.AdUser || searchType == SearchType.AdGroup))
            {
                if (isPaging)
                {
                    ThrowErrorInvalidArgument("Paging is not supported in Active Directory search.", null);
                }
                VdcQueryReturnValue returnValue = RunSearch(searchType, searchText);
                if (returnValue != null && returnValue.ReturnValue != null)
                {
                    res = (List<IVdcQueryable>)returnValue.ReturnValue;
                }
            }
            else
            {
                // Run paging according to 'Max' searched events
                while (continueSearch)
                {
                    if (!isPaging)
                    {
                        if (fixedPaging)
                        {
                            // Appends to the original SearchText rather than to the previous
                            // searchText, so each pass builds a new string: "pools: x page 1",
                            // then "pools: x page 2".
                            searchText = SearchText + " page " + pageNum;
                            pageNum++;
                        }
                        else
                        {
                            continueSearch = false;
                        }
                    }
                    else
                    {
                        continueSearch = false;
                    }
    
                    // Fixed paging asks for a full page each time. Otherwise Max, which is then
                    // between 1 and the page size, caps the single query.
                    SearchParameters p = new SearchParameters(searchText, searchType)
                    {
                        MaxCount = fixedPaging ? Config.GetValue<int>(ConfigValues.MaxResultsPageSize) : Max
                    };
    
                    VdcQueryReturnValue returnValue = Query(VdcQueryType.Search, p);
                    if (returnValue != null && returnValue.ReturnValue != null)
                    {
                        // A non-empty ExceptionString is raised as a syntax error even though a
                        // ReturnValue came back.
                        if (string.IsNullOrEmpty(returnValue.ExceptionString))
                        {
                            List<IVdcQueryable> newRecords = (List<IVdcQueryable>)returnValue.ReturnValue;
                            if (newRecords.Count > 0)
                            {
                                res.AddRange(newRecords);
                            }
                            // Example: Max 250 with pages of 100. After three pages res holds 300,
                            // which is cut to the first 250, and the loop stops.
                            if (Max > 0 && res.Count >= Max)
                            {
                                res = res.GetRange(0, Max);
                                continueSearch = false;
                            }
                            // No more pages - no reason sending more queries
                            if (newRecords.Count < Config.GetValue<int>(ConfigValues.MaxResultsPageSize))
                            {
                                continueSearch = false;
                            }
                        }
                        else
                        {
                            ThrowSearchSyntaxError(returnValue.ExceptionString);
                        }
                    }
                    else
                    {
                        // A null reply ends the loop, and whatever was gathered so far is still
                        // written.
                        continueSearch = false;
                    }
                }
            }

            // Entities are written only after every page has been collected, so nothing reaches
            // the pipeline until the loop ends.
            foreach (IVdcQueryable entity in res)
            {
                WriteConcreteObject(searchType, entity);
            }
        }
        /// <summary>
        /// Implemented by each search cmdlet to turn one result entity into its output object.
        /// </summary>
        protected abstract void WriteConcreteObject(SearchType searchType, IVdcQueryable res);
    }
}
