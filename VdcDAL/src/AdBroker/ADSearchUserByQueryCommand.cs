/*
 * Runs the same subtree search as the group command, inheriting its Query property and credential
 * setup. It builds AdUser objects instead and returns them as a list through ReturnValue.
 */
using System;
using System.DirectoryServices;
using System.Collections.Generic;

namespace VdcDAL.AdBroker
{
    /// <summary>
    /// Command for searching a user in domain
    /// </summary>
    public class ADSearchUserByQueryCommand : ADSearchGroupsByQueryCommand
    {
        #region CTor

        internal ADSearchUserByQueryCommand(AdSearchByQueryParameters parameters)
            : base(parameters)
        {
        }
        #endregion
        
        protected override void ExecuteQuery(DirectorySearcher directorySearcher)
        {
            List<AdUser> users = new List<AdUser>();
            directorySearcher.Filter = Query;
            directorySearcher.SearchScope = SearchScope.Subtree;
            using (SearchResultCollection srCollection = directorySearcher.FindAll())
            {
                foreach (SearchResult searchResult in srCollection)
                {
                    // Entries without a UPN are skipped. populateUserData can still return null if
                    // reading the entry throws, and that null is added as is.
                    if (searchResult.Properties.Contains("userprincipalname"))
                    {
                        AdUser user = populateUserData(searchResult, Domain);
                        users.Add(user);
                    }
                }
            }
            ReturnValue = users;
        }
    }
}
