/*
 * Creates a computer object under the container at Path, binding with the command's login name and
 * password, and returns the new entry as ReturnValue; the searcher passed to ExecuteQuery is not
 * used.
 */
using System;
using System.DirectoryServices;

namespace VdcDAL.AdBroker
{
    /// <summary>
    ///  Creates a computer in AD.
    /// </summary>
    public class ADCreateComputerAccountCommand : AdBrokerCommandBase
    {
        private string Path
        {
            get { return ((AdCreateComputerAccountParameters)Parameters).Path; }
        }

        private string ComputerName
        {
            get { return ((AdCreateComputerAccountParameters)Parameters).ComputerName; }
        }

        internal ADCreateComputerAccountCommand(AdCreateComputerAccountParameters parameters)
            : base(parameters)
        {
            // When no password was supplied, initCredentials runs before ExecuteQuery binds.
            if (String.IsNullOrEmpty(Password))
            {
                initCredentials();
            }
        }

        protected override void ExecuteQuery(DirectorySearcher directorySearcher)
        {
            DirectoryEntry ldapConnection = new DirectoryEntry(Path, LoginName, Password);
            // ComputerName "PC1" gives child "CN=PC1" of schema class computer, written to the
            // directory by CommitChanges.
            DirectoryEntry computerAdObject = ldapConnection.Children.Add("CN=" + ComputerName, "computer");
            computerAdObject.CommitChanges();
            ldapConnection.Close();
            
            ReturnValue = computerAdObject;
            Succeeded = true;
        }
    }
}
