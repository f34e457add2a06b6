/*
 * Fetches many users by GUID in one query, then walks their group nesting upward one level per
 * round, so each user ends up listing the groups it belongs to directly or through nesting.
 * PopulateUsers must run first: it fills _groupsAdUsersMap and queues every group it sees. Each
 * PopulateGroups round searches the queued groups and copies each group's users into the maps of
 * its memberof parents. It also adds those parents to the users' Groups and queues parents not
 * seen before. The users are changed in place and returned as the list.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Text;

namespace VdcDAL.AdBroker
{
    /// <summary>
    ///  Search AD for users list
    /// </summary>
    public class ADGetAdUserByUserIdListCommand : AdBrokerCommandBase
    {
        /// <summary>
        /// Opened here and closed by GenerateUsersQuery: ids X and Y give
        /// (&amp;(objectCategory=Person)(objectClass=user)(|(objectGUID=X)(objectGUID=Y))).
        /// </summary>
        private const string QueryHeader = "(&(objectCategory=Person)(objectClass=user)(|";

        /// <summary>
        /// Group name to the users in that group, keyed by user id so a user is recorded once per
        /// group.
        /// </summary>
        internal readonly Dictionary<string, Dictionary<Guid, AdUser>> _groupsAdUsersMap = new Dictionary<string, Dictionary<Guid, AdUser>>();

        private List<Guid> UserIds
        {
            get { return ((AdSearchByIdListParameters)Parameters).UserIds; }
        }

        /// <summary>
        /// Holds the groups still to be searched. Each round takes it for its query and starts a
        /// fresh list that collects the parent groups found for the next round.
        /// </summary>
        private List<string> _currentGroupsForSearch = new List<string>();

        internal ADGetAdUserByUserIdListCommand(AdSearchByIdListParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// The given searcher is not used; PopulateGroups depends on the map and queue
        /// PopulateUsers builds.
        /// </summary>
        protected override void ExecuteQuery(DirectorySearcher directorySearcher)
        {
            PopulateUsers();
            PopulateGroups();
        }

        private void PopulateUsers()
        {
            string query = GenerateUsersQuery();
            var users =
                (List<AdUser>)ADFactory.Instance.RunAdAction(AdActionType.SearchUserByQuery,
                                               new AdSearchByQueryParameters(Parameters.SessionId,
                                                                             Domain, query)).ReturnValue;
            ReturnValue = users;
            foreach (AdUser user in users)
            {
                foreach (string groupName in user.Groups.Keys)
                {
                    Dictionary<Guid, AdUser> guidAdUserMap;
                    // A group is queued only the first time it becomes a key, so each name is
                    // searched at most once across all rounds.
                    if (!_groupsAdUsersMap.ContainsKey(groupName))
                    {
                        guidAdUserMap = new Dictionary<Guid, AdUser>();
                        _groupsAdUsersMap.Add(groupName, guidAdUserMap);
                        _currentGroupsForSearch.Add(groupName);
                    }
                    else
                    {
                        guidAdUserMap = _groupsAdUsersMap[groupName];
                    }
                    if (!guidAdUserMap.ContainsKey(user.UserId))
                    {
                        guidAdUserMap.Add(user.UserId, user);
                    }
                }
            }
        }

        private string GenerateUsersQuery()
        {
            var builder = new StringBuilder(QueryHeader);
            foreach (Guid guid in UserIds)
            {
                string groupIdEncoded = encodeBinaryData(guid);
                builder.AppendFormat("(objectGUID={0})", groupIdEncoded);
            }
            builder.Append("))");
            return builder.ToString();
        }

        private void PopulateGroups()
        {
            try
            {
                // This round's query is read first; the field is then replaced rather than
                // cleared, because the generator holds the same list object.
                GroupsQueryGenerator generator = new GroupsQueryGenerator(_currentGroupsForSearch);
                string query = generator.Query;
                _currentGroupsForSearch = new List<string>();

                // The using blocks dispose the entry, searcher and results even when a round
                // throws.
                using (var entry = new DirectoryEntry(PROTOCOL + Domain, LoginName, Password))
                {
                    using (var groupSearcher = new DirectorySearcher(entry))
                    {
                        groupSearcher.Filter = query;
                        groupSearcher.SearchScope = SearchScope.Subtree;

                        using (SearchResultCollection results = groupSearcher.FindAll())
                        {
                            foreach (SearchResult searchResult in results)
                            {
                                ProceedGroupsSearchResult(searchResult);
                            }
                        }
                    }
                }
                // ProceedGroupsSearchResult may add new parent groups during the loop. If it did,
                // the next level is searched for them.
                if (_currentGroupsForSearch.Count > 0)
                {
                    // Recursion ends because every queued name is added to the map in the same
                    // step, so even cycles in group nesting cannot queue a group twice.
                    PopulateGroups();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including in a later round, is logged and swallowed: ReturnValue
                // keeps the users, with only the groups resolved so far.
                VdcUtils.QLogger.Instance.DebugFormat("GetAdUserByIserIdAndDomain failed. Exception: {0}", ex);
            }
        }

        /// <summary>
        /// Adds a group name to a user once, with the id stored for that name in the database, or
        /// Guid.Empty when none is stored.
        /// </summary>
        private static void AddGroupToUser(AdUser user, string groupName)
        {
            if (!user.Groups.ContainsKey(groupName))
            {
                var group = VdcDAL.DbBroker.DbFacade.Instance.getAdGroupByName(groupName);
                if (group != null)
                {
                    user.Groups.Add(groupName, group.id);
                }
                else
                {
                    user.Groups.Add(groupName, Guid.Empty);
                }
            }
        }

        /// <summary>
        /// Example: group G holds users A and B and lists parent P in memberof. If P is new, it is
        /// queued, mapped to {A, B} and added to both users' Groups. If P already maps to {C}, A
        /// and B join that map and get P, while users already there are left alone.
        /// </summary>
        private void ProceedGroupsSearchResult(SearchResult searchResult)
        {
            var memberOf = searchResult.Properties["memberof"];
            string parentGroupName = searchResult.Properties["distinguishedname"][0] as string;
            parentGroupName = parseFullName(parentGroupName);
            // This lookup expects the parsed distinguished name to equal a key already in the map;
            // otherwise it throws, and PopulateGroups logs the failure and stops.
            var users = _groupsAdUsersMap[parentGroupName];

            foreach (object element in memberOf)
            {
                string oldstring = element.ToString();
                string newstring = parseFullName(oldstring);

                if (!_groupsAdUsersMap.ContainsKey(newstring))
                {
                    _currentGroupsForSearch.Add(newstring);
                    var guidMap = new Dictionary<Guid, AdUser>();
                    foreach (AdUser user in users.Values)
                    {
                        guidMap.Add(user.UserId, user);
                        AddGroupToUser(user, newstring);
                    }
                    _groupsAdUsersMap.Add(newstring, guidMap);
                }
                else
                {
                    var existingMap = _groupsAdUsersMap[newstring];
                    if (existingMap != null)
                    {
                        foreach (Guid key in users.Keys)
                        {
                            if (!existingMap.ContainsKey(key))
                            {
                                existingMap.Add(key, users[key]);
                                AddGroupToUser(users[key], newstring);
                            }
                        }
                    }
                }
            }
        }
    }
}
