using System;
using System.DirectoryServices;

namespace VdcDAL.AdBroker
{
    /// <summary>
    ///  Search AD for a group by its given id.
    /// </summary>
    public class ADGetAdGroupByGroupIdCommand : AdBrokerCommandBase
    {
        private Guid GroupId
        {
            get { return ((AdSearchByIdParameters)Parameters).Id; }
        }

        internal ADGetAdGroupByGroupIdCommand(AdSearchByIdParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Looks up a group by its objectGUID. ReturnValue stays null when nothing matches.
        /// </summary>
        protected override void ExecuteQuery(DirectorySearcher directorySearcher)
        {
            ad_groups result = null;

            // objectGUID is a binary attribute, so the Guid has to be encoded as escaped bytes
            // before the filter can match it.
            string groupIdQuery = encodeBinaryData(GroupId);
            directorySearcher.Filter = String.Format("(&(objectCategory=Group)(objectGUID={0}))", groupIdQuery);
            directorySearcher.SearchScope = SearchScope.Subtree;

            SearchResult searchResult = directorySearcher.FindOne();

            if (searchResult != null)
            {
                DirectoryEntry directoryUser = searchResult.GetDirectoryEntry();

                // check if the object was retrieved by its original id
                if (directoryUser.Guid != GroupId)
                {
                    // create new group that doesn't exist in the AD with the requested group id
                    result = new ad_groups(GroupId);
                }
                else
                {
                    // Only the first distinguishedName value is read. parseFullName turns it into
                    // the stored group name.
                    string oldstring = searchResult.Properties["distinguishedname"][0] as string;
                    string newstring = parseFullName(oldstring);
                    result = new ad_groups(directoryUser.Guid, newstring, Domain);
                }

            }

            this.ReturnValue = result;

        }

    }
}
