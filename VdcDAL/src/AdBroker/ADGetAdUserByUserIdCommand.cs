/*
 * Looks up one person by GUID, builds the user with populateUserData, then resolves the user's
 * groups with one OR query over all group names the user carries. The user, or null when nothing
 * matched, becomes ReturnValue.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace VdcDAL.AdBroker
{
//search by guid
    /// <summary>
    ///  Search AD for a user by its given id and domain
    /// </summary>
    public class ADGetAdUserByUserIdCommand : AdBrokerCommandBase
    {
        private Guid UserId
        {
            get { return ((AdSearchByIdParameters)Parameters).Id; }
        }

        internal ADGetAdUserByUserIdCommand(AdSearchByIdParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQuery(DirectorySearcher directorySearcher)
        {
            AdUser user;

            string userIdQuery = encodeBinaryData(UserId);
            directorySearcher.Filter = "(&(objectCategory=Person)(objectClass=user)(objectGUID=" + userIdQuery + "))";
            directorySearcher.SearchScope = SearchScope.Subtree;

            SearchResult searchResult = directorySearcher.FindOne();
            user = populateUserData(searchResult, Domain);

            // A null user skips group resolution and is returned as is.
            if (user != null)
            {
                GroupsQueryGenerator generator = new GroupsQueryGenerator(new List<string>(user.Groups.Keys));

                // Skipped when the user has no groups, since the query would then hold an empty
                // OR.
                if (generator.HasValues)
                {
                    PopulateGroup(generator.Query, Domain, user.Groups, LoginName, Password);
                }
            }


            this.ReturnValue = user;
        }
    }
}
