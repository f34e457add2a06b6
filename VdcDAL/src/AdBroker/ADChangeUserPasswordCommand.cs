/*
 * Finds one user by ambiguous name resolution on the escaped destination name. When a user is
 * found, it invokes the directory's ChangePassword method with the current and new passwords,
 * commits the entry and sets Succeeded.
 */
using System.DirectoryServices;

namespace VdcDAL.AdBroker
{
    public class ADChangeUserPasswordCommand : AdBrokerCommandBase
    {
        private string DestinationNewPassword
        {
            get { return ((AdChangeUserPasswordParameters)Parameters).DestinationUserNewPassword; }
        }

        private string DestinationUserName
        {
            get { return ((AdChangeUserPasswordParameters)Parameters).DestinationUserName; }
        }

        private string DestinationUserPassword
        {
            get { return ((AdChangeUserPasswordParameters)Parameters).DestinationUserPassword; }
        }

        internal ADChangeUserPasswordCommand(AdChangeUserPasswordParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQuery(DirectorySearcher directorySearcher)
        {
            // Escaping makes characters such as '(' or '*' in the name match literally instead of
            // altering the filter.
            directorySearcher.Filter = string.Format("(&(objectClass=user)(anr={0}))", GroupsQueryGenerator.EscapeFilterValue(DestinationUserName));
            directorySearcher.SearchScope = SearchScope.Subtree;

            SearchResult searchResult = directorySearcher.FindOne();
            
            // FindOne yields the first match or null; with null the command returns without
            // touching Succeeded.
            var searchUser = searchResult != null ? searchResult.GetDirectoryEntry() : null;

            if(searchUser != null)
            {
                searchUser.Invoke("ChangePassword", DestinationUserPassword, DestinationNewPassword);
                searchUser.CommitChanges();

                Succeeded = true;
            }
        }
    }
}
