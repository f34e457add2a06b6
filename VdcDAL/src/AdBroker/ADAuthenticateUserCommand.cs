/*
 * Looks up one user account in the domain by UPN or account name while bound with that user's own
 * login and password, so finding the entry also checks the credentials; a failed bind surfaces as
 * an exception that Execute catches and logs. On success it fills an AdUser from the entry, stamps
 * the supplied password and login on it, and walks the nested group hierarchy through
 * PopulateGroup. Otherwise Succeeded is false and ReturnValue is null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.DirectoryServices;
using System.Security.Principal;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcDAL.AdBroker
{
    /// <summary>
    /// Command to authenticate user in a domain
    /// </summary>
    public class ADAuthenticateUserCommand : AdBrokerCommandBase
    {
        #region CTor
        /// <summary>
        /// Takes the user-and-password parameter type, which selects the base constructor that
        /// skips initCredentials, so the command binds as the supplied account rather than as a
        /// session or default account.
        /// </summary>
        internal ADAuthenticateUserCommand(AdUserPasswordBaseParameters parameters)
            : base(parameters)
        {
        }
        #endregion

        protected override void ExecuteQuery(DirectorySearcher directorySearcher)
        {
            AdUser user = null;
            // A login containing "@" is matched against userprincipalname; any other login is
            // matched against sAMAccountName.
            if (LoginName.Contains("@"))
            {
                directorySearcher.Filter = "(&(objectClass=user) (userprincipalname=" + EscapeLdapFilterValue(LoginName) + "))";
            }
            else
            {
                directorySearcher.Filter = "(&(objectClass=user) (sAMAccountName=" + EscapeLdapFilterValue(LoginName) + "))";
            }
            directorySearcher.SearchScope = SearchScope.Subtree;
            SearchResult searchResult = directorySearcher.FindOne();
            if (searchResult == null)
            {
                QLogger.Instance.DebugFormat("Failed authenticating {0}\\{1}", Domain, LoginName);
                Succeeded = false;
            }
            else
            {
                // populateUserData returns null when the entry has no userprincipalname or its
                // attributes cannot be read, which leads to the else branch below.
                user = populateUserData(searchResult, Domain);
                if (user != null)
                {
                    user.Password = Password;
                    // Replaces the UPN that populateUserData stored with the name the caller
                    // logged in with.
                    user.UserName = LoginName;
                    // At this point user.Groups holds only direct memberships. The generator turns
                    // their names into a query for the next level, and PopulateGroup adds the
                    // parent groups into the same dictionary.
                    GroupsQueryGenerator generator = new GroupsQueryGenerator(new List<string>(user.Groups.Keys));
                    if (generator.HasValues)
                    {
                        PopulateGroup(generator.Query, Domain, user.Groups, LoginName, Password);
                    }
                    Succeeded = true;
                }
                else //User no UPN, we can't handle it without UPN
                {
                    QLogger.Instance.DebugFormat("Failed authenticating, {0}\\{1} doesn't have a UPN", Domain, LoginName);
                    Succeeded = false;
                }
            }
            ReturnValue = user;
        }

        /// <summary>
        /// Escapes the characters that have a special meaning in an LDAP search filter.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeLdapFilterValue(string value)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Each special character becomes a backslash plus two hex digits, so "a*(b)" becomes
            // "a\2a\28b\29" and a login cannot widen or close the filter.
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\':
                        sb.Append("\\5c");
                        break;
                    case '*':
                        sb.Append("\\2a");
                        break;
                    case '(':
                        sb.Append("\\28");
                        break;
                    case ')':
                        sb.Append("\\29");
                        break;
                    case '\0':
                        sb.Append("\\00");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }
    }
}
