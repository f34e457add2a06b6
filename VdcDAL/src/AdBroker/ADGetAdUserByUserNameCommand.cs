/*
 * Finds one person by account name, using only the part before any '@', and returns the populated
 * user; Succeeded reports whether one was found.
 */
using System;
using System.DirectoryServices;

namespace VdcDAL.AdBroker
{
    /// <summary>
    ///  Search AD for  a user
    /// </summary>
    public class ADGetAdUserByUserNameCommand : AdBrokerCommandBase
    {
        private string UserName
        {
            get { return ((AdSearchByUserNameParameters)Parameters).UserName; }
        }

        internal ADGetAdUserByUserNameCommand(AdSearchByUserNameParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQuery(DirectorySearcher directorySearcher)
        {
            // For "u1@dom" the filter searches sAMAccountName "u1", escaped so special characters
            // match literally.
            directorySearcher.Filter = "(&(objectCategory=Person)(objectClass=user)(sAMAccountName=" + GroupsQueryGenerator.EscapeFilterValue(UserName.Split('@')[0]) + "))";
            directorySearcher.SearchScope = SearchScope.Subtree;

            SearchResult searchResult = directorySearcher.FindOne();

            ReturnValue = populateUserData(searchResult, Domain);
            Succeeded = ReturnValue != null;
        }
    }
}
