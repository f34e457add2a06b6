/*
 * Lists local users matching the givenname and samaccountname terms of an LDAP-style query. It
 * derives from the group search only to reuse Query and replaces that class's ExecuteQuery
 * entirely.
 */
namespace VdcDAL.AdBroker
{
    using System;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using System.Text.RegularExpressions;

    internal class LUSearchUserByQueryCommand : LUSearchGroupsByQueryCommand
    {
        internal LUSearchUserByQueryCommand(AdSearchByQueryParameters parameters) : base(parameters) { }

        protected override void ExecuteQuery()
        {
            List<AdUser> users = new List<AdUser>();
            Regex nameRegex = queryToRegex(Query, "givenname");
            Regex userNameRegex = queryToRegex(Query, "samaccountname");
            string path = "WinNT://" + Environment.MachineName;

            //Search entire user tree
            DirectoryEntry entry = new DirectoryEntry(path);

            foreach (DirectoryEntry child in entry.Children)
            {
                if (child.SchemaClassName == "User")
                {
                    AdUser user = populateUser(child);
                    // Both filters must pass. givenname is tested against the full name and
                    // samaccountname against the account name; a term missing from the query
                    // accepts everyone.
                    if ((nameRegex == null || nameRegex.IsMatch(user.Name)) && (userNameRegex == null || userNameRegex.IsMatch(user.UserName)))
                    {
                        users.Add(user);
                    }
                }
            }
            ReturnValue = users;
        }
    }
}
