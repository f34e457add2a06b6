/*
 * Runs a caller-supplied LDAP filter over the whole domain subtree. Every match that carries a
 * distinguishedname becomes an ad_groups record keyed by the entry's GUID and named in the short
 * form that parseFullName produces. Credentials come from the session user or the configured
 * default account, and the list is handed back through ReturnValue.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace VdcDAL.AdBroker
{
    /// <summary>
    /// Command to search for a group
    /// </summary>
    public class ADSearchGroupsByQueryCommand : AdBrokerCommandBase
    {
        #region Properties
        protected string Query { get { return ((AdSearchByQueryParameters) Parameters).Query; } }
        #endregion

        #region CTor
        /// <summary>
        /// The explicit cast selects the base constructor that calls initCredentials.
        /// </summary>
        internal ADSearchGroupsByQueryCommand(AdSearchByQueryParameters parameters)
            : base((AdBrokerBaseParameters)parameters)
        {
        }
        #endregion

        protected override void ExecuteQuery(DirectorySearcher directorySearcher)
        {
            List<ad_groups> groups = new List<ad_groups>();
            directorySearcher.Filter = Query;
            directorySearcher.SearchScope = SearchScope.Subtree;
            using (SearchResultCollection srCollection = directorySearcher.FindAll())
            {
                foreach (SearchResult searchResult in srCollection)
                {
                    DirectoryEntry de = searchResult.GetDirectoryEntry();
                    if (searchResult.Properties.Contains("distinguishedname"))
                    {
                        string foundName = searchResult.Properties["distinguishedname"][0] as string;
                        string name = parseFullName(foundName);

                        ad_groups group = new ad_groups(de.Guid, name, Domain);
                        initGroupFromDb(group);
                        groups.Add(group);
                    }
                }
            }
            ReturnValue = groups;
        }

        private void initGroupFromDb(ad_groups group)
        {
            VdcDAL.DbBroker.DbFacade.Instance.getAdGroup(group.id);
        }
    }
}
