/*
 * Reports through ReturnValue whether any computer object matches the given name by ambiguous name
 * resolution.
 */
using System.DirectoryServices;

namespace VdcDAL.AdBroker
{
    /// <summary>
    ///  Search AD for computer with the same name.
    /// </summary>
    public class ADIsComputerWithTheSameNameExistsCommand : AdBrokerCommandBase
    {
        private string ComputerName
        {
            get { return ((AdIsComputerWithSameNameExistsParameters) Parameters).ComputerName; }
        }

        internal ADIsComputerWithTheSameNameExistsCommand(AdIsComputerWithSameNameExistsParameters parameters)
            :base(parameters)
        {
            // Without a password the command uses the default account and the configured domain,
            // replacing the domain passed in.
            if (string.IsNullOrEmpty(Password))
            {
                LoginName = mDefaultUserName;
                Password = mDefaultUserPassword;
                Domain = VdcUtils.Config.GetValue<string>(VdcUtils.ConfigValues.DomainName);
            }
        }

        protected override void ExecuteQuery(DirectorySearcher directorySearcher)
        {
            directorySearcher.Filter = string.Format("(&(objectClass=computer)(anr={0}))", GroupsQueryGenerator.EscapeFilterValue(ComputerName));
            directorySearcher.SearchScope = SearchScope.Subtree;

            SearchResult searchResult = directorySearcher.FindOne();

            // True when at least one match exists; ANR also matches on name prefixes, so a longer
            // name that starts with ComputerName counts. Succeeded is not set here.
            ReturnValue = searchResult != null;
        }
    }
}
