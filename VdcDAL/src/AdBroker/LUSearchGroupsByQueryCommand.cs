/*
 * Lists local groups whose names match the "name" term of an LDAP-style query, or all groups when
 * the query has no such term. Query is protected so the user search can reuse it.
 */
namespace VdcDAL.AdBroker
{
    using System;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using System.Text.RegularExpressions;

    internal class LUSearchGroupsByQueryCommand : LUBrokerCommandBase
    {
        protected string Query
        {
            get { return ((AdSearchByQueryParameters)Parameters).Query; }
        }

        internal LUSearchGroupsByQueryCommand(AdSearchByQueryParameters parameters)
        : base(parameters)
        {
        }

        protected override void ExecuteQuery()
        {
            List<ad_groups> groups = new List<ad_groups>();
            Regex nameRegex = queryToRegex(Query, "name");
            string path = "WinNT://" + Environment.MachineName;

            //Search entire group tree
            DirectoryEntry entry = new DirectoryEntry(path);

            foreach (DirectoryEntry child in entry.Children)
            {
                if (child.SchemaClassName == "Group")
                {
                    ad_groups group = populateGroup(child);
                    // A null regex means no name filter, so every group is added. Succeeded is
                    // never set here; an empty list is a normal result.
                    if ((nameRegex == null || nameRegex.IsMatch(group.name)))
                    {
                        groups.Add(group);
                    }
                }
            }
            ReturnValue = groups;
        }
    }
}
