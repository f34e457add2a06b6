using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Text;
using VdcDAL.DbBroker;
using VdcUtils;

namespace VdcDAL.AdBroker
{
    /// <summary>
    /// Base class for ad commands
    /// </summary>
    public abstract class AdBrokerCommandBase : BrokerCommandBase
    {
        #region Flags
        /// <summary>
        /// Bit values of the userAccountControl attribute; populateUserData tests only the disabled
        /// bit and the lockout bit.
        /// </summary>
        [Flags]
        public enum ADS_USER_FLAG : int
        {
            ADS_UF_SCRIPT = 0x0001,
            ADS_UF_ACCOUNTDISABLE = 0x0002,
            ADS_UF_HOMEDIR_REQUIRED = 0x0008,
            ADS_UF_LOCKOUT = 0x0010,
            ADS_UF_PASSWD_NOTREQD = 0x0020,
            ADS_UF_PASSWD_CANT_CHANGE = 0x0040,
            ADS_UF_ENCRYPTED_TEXT_PASSWORD_ALLOWED = 0x0080,
            ADS_UF_TEMP_DUPLICATE_ACCOUNT = 0x0100,
            ADS_UF_NORMAL_ACCOUNT = 0x0200,
            ADS_UF_INTERDOMAIN_TRUST_ACCOUNT = 0x0800,
            ADS_UF_WORKSTATION_TRUST_ACCOUNT = 0x1000,
            ADS_UF_SERVER_TRUST_ACCOUNT = 0x2000,
            ADS_UF_DONT_EXPIRE_PASSWD = 0x10000,
            ADS_UF_MNS_LOGON_ACCOUNT = 0x20000,
            ADS_UF_SMARTCARD_REQUIRED = 0x40000,
            ADS_UF_TRUSTED_FOR_DELEGATION = 0x80000,
            ADS_UF_NOT_DELEGATED = 0x100000,
            ADS_UF_USE_DES_KEY_ONLY = 0x200000,
            ADS_UF_DONT_REQUIRE_PREAUTH = 0x400000,
            ADS_UF_PASSWORD_EXPIRED = 0x800000,
            ADS_UF_TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION = 0x1000000
        }  

        #endregion

        #region Properties

        /// <summary>
        /// Read once from configuration when the type is initialised and shared by every command.
        /// These are the bind credentials whenever no session user with a password is available.
        /// </summary>
        protected static readonly string mDefaultUserName = Config.GetValue<string>(ConfigValues.AdUserName);
        protected static readonly string mDefaultUserPassword = Config.GetValue<string>(ConfigValues.AdUserPassword);

        protected override string PROTOCOL { get { return "LDAP://"; } }
        #endregion

        #region CTor
        /// <summary>
        /// Leaves LoginName and Password to the base constructor; initCredentials is not called on
        /// this path.
        /// </summary>
        protected AdBrokerCommandBase(AdUserPasswordBaseParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Parameters that carry no credentials of their own get them here, either from the session
        /// user or from the configured default account.
        /// </summary>
        protected AdBrokerCommandBase(AdBrokerBaseParameters parameters)
            : base(parameters)
        {
            initCredentials();
        }
        #endregion

        /// <summary>
        /// Setup base credentials (default or from user)
        /// </summary>
        protected void initCredentials()
        {
            IVdcUser user;
            // An empty SessionId reads "VdcUser" from the current session context, and a non-empty
            // one reads it from that specific session.
            if (string.IsNullOrEmpty(Parameters.SessionId))
            {
                user = (IVdcUser)SessionContainer.Instance.GetData("VdcUser");
            }
            else
            {
                user = (IVdcUser)SessionContainer.Instance.GetData(Parameters.SessionId, "VdcUser");
            }
            // A session user is used only if it has a non-empty password. Otherwise, including
            // when there is no user at all, the configured default account is used.
            if (user != null && !string.IsNullOrEmpty(user.Password))
            {
                LoginName = user.UserName;
                Password = user.Password;
            }
            else
            {
                LoginName = mDefaultUserName;
                Password = mDefaultUserPassword;
            }
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <returns></returns>
        public override AdReturnValueBase Execute()
        {
            string queryState = string.Empty;
            try
            {
                QLogger.Instance.InfoFormat("Running AD command: {0}", GetType().Name);
                // The entry is bound with the chosen credentials. Both objects are disposed once
                // ExecuteQuery returns or throws, so subclasses must finish all work with the
                // searcher inside ExecuteQuery.
                using (DirectoryEntry de = new DirectoryEntry(PROTOCOL + Domain, LoginName, Password))
                using (DirectorySearcher directorySearcher = new DirectorySearcher(de))
                {
                    //logging purpose
                    queryState = directorySearcher.Filter;
                    ExecuteQuery(directorySearcher);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed bind, is logged as a warning with the command
                // type, domain and login, and is not rethrown. The password is not part of the
                // message.
                QLogger.Instance.WarnFormat("Failed to run {0}[{1}{2}] , user: {3}\\{4} ", GetType().Name, PROTOCOL, queryState,
                    Domain, LoginName, ex);
            }
            // Returns _adReturnValue as it stands, even when the query threw.
            return _adReturnValue;
        }

        /// <summary>
        /// Subclasses set the filter and scope, run the search and store the outcome; the searcher
        /// is already bound to the domain.
        /// </summary>
        protected abstract void ExecuteQuery(DirectorySearcher directorySearcher);

        /// <summary>
        /// Create from USER GUID  appropriate string that can be used as query.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        protected string encodeBinaryData(Guid userId)
        {
            // Guid.ToByteArray returns the bytes in the same order that the Guid(byte[])
            // constructor in populateUserData reads them. The result therefore reproduces the
            // objectguid bytes the Guid was built from.
            byte[] bytes = userId.ToByteArray();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte becomes a backslash and two uppercase hex digits, so a 16-byte GUID
                // yields a 48-character filter value.
                sb.Append("\\" + bytes[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Populate AdUser based on a SearchResult 
        /// </summary>
        /// <param name="searchResult"></param>
        /// <param name="domain"></param>
        /// <returns></returns>
        protected AdUser populateUserData(SearchResult searchResult, string domain)
        {
            // A null result yields null without any logging.
            if (searchResult == null)
            {
                return null;
            }
            AdUser user = new AdUser();
            try
            {
                // A missing or unreadable objectguid throws into the catch below, which returns
                // null.
                byte[] objectGuid = searchResult.Properties["objectguid"][0] as byte[];
                user.UserId = new Guid(objectGuid);
                user.DomainControler = domain;
                // Entries without a userprincipalname are dropped by returning null, which
                // ADAuthenticateUserCommand reports as a failed login.
                if (searchResult.Properties.Contains("userprincipalname"))
                {
                    user.UserName = searchResult.Properties["userprincipalname"][0] as string;
                }
                else //No UPN ignore this entry
                {
                    return null;
                }
                if (searchResult.Properties.Contains("givenname"))
                {
                    user.Name = searchResult.Properties["givenname"][0] as string;
                }
                if (searchResult.Properties.Contains("sn"))
                {
                    user.SurName = searchResult.Properties["sn"][0] as string;
                }
                if (searchResult.Properties.Contains("department"))
                {
                    user.Department = searchResult.Properties["department"][0] as string;
                }
                if (searchResult.Properties.Contains("title"))
                {
                    user.Title = searchResult.Properties["title"][0] as string;
                }
                if (searchResult.Properties.Contains("telephonenumber"))
                {
                    user.PhoneNumber = searchResult.Properties["telephonenumber"][0] as string;
                }
                if (searchResult.Properties.Contains("homedirectory"))
                {
                    user.HomeDirectory = searchResult.Properties["homedirectory"][0] as string;
                }
                if (searchResult.Properties.Contains("homedrive"))
                {
                    user.HomeDrive = searchResult.Properties["homedrive"][0] as string;
                }
                if (searchResult.Properties.Contains("mail"))
                {
                    user.Email = searchResult.Properties["mail"][0] as string;
                }
                if (searchResult.Properties.Contains("pwdLastSet"))
                {
                    // A pwdLastSet of zero means the password must be changed at next logon, so it
                    // is reported as expired. When the attribute is absent, PasswordExpired is
                    // left untouched.
                    user.PasswordExpired = ((long) searchResult.Properties["pwdLastSet"][0]) == 0;
                }
                if (searchResult.Properties.Contains("userAccountControl"))
                {
                    // Either the disabled bit 0x0002 or the lockout bit 0x0010 is enough. For
                    // example, 0x0202 (normal account plus disabled) gives true, and 0x0200 alone
                    // gives false.
                    ADS_USER_FLAG flag = (ADS_USER_FLAG) searchResult.Properties["userAccountControl"][0];
                    user.LockedOrDisabled = ((flag & ADS_USER_FLAG.ADS_UF_ACCOUNTDISABLE) == ADS_USER_FLAG.ADS_UF_ACCOUNTDISABLE) ||
                        ((flag & ADS_USER_FLAG.ADS_UF_LOCKOUT) == ADS_USER_FLAG.ADS_UF_LOCKOUT);
                }
                // Only direct memberships are collected here. groupsGenerator is not used after
                // this call; callers build a new generator from user.Groups.Keys to walk the
                // parent groups.
                Dictionary<string, Guid> groups = new Dictionary<string, Guid>();
                GroupsQueryGenerator groupsGenerator = new GroupsQueryGenerator();
                ProceedGroupsSearchResult(searchResult, groups, groupsGenerator);
                user.Groups = groups;
            }
            catch (Exception ex)
            {
                // If the failure happens before the UPN is read, UserName is still unset in this
                // message.
                QLogger.Instance.Warn("Failed populating user - '" + user.UserName+"' data", ex);
                user = null;
            }
            return user;
        }

        /// <summary>
        /// Handle a search result for group query
        /// </summary>
        /// <param name="searchResult"></param>
        /// <param name="groupsDict"></param>
        /// <param name="generator"></param>
        private void ProceedGroupsSearchResult(SearchResult searchResult, IDictionary<string, Guid> groupsDict, GroupsQueryGenerator generator)
        {
            // memberof lists the distinguished names of the groups this entry belongs to directly.
            ResultPropertyValueCollection memberOf = searchResult.Properties["memberof"];
            foreach (object name in memberOf)
            {
                string fullname = name.ToString();
                string sName = parseFullName(fullname);
                // Names already in the dictionary are neither looked up nor queued again. This
                // keeps PopulateGroup from revisiting groups and ends the recursion even if the
                // nesting loops back on itself.
                if (!groupsDict.ContainsKey(sName))
                {
                    // Groups known to the database map to their stored id. Unknown groups map to
                    // Guid.Empty, so the hierarchy walk still includes them.
                    ad_groups group = DbFacade.Instance.getAdGroupByName(sName);
                    if (group != null)
                    {
                        groupsDict.Add(sName, group.id);
                    }
                    else //Group isn't in our DB
                    {
                        groupsDict.Add(sName, Guid.Empty);
                    }
                    // Queuing the name makes the next PopulateGroup round fetch this group's own
                    // entry and its memberof.
                    generator.AddGroup(sName);
                }
            }
        }
        /// <summary>
        /// Handle a query to get groups for a user, each iteration checks for for groups above what we got, until
        /// we complete the group hierarchy.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="domain"></param>
        /// <param name="groupsDict"></param>
        /// <param name="loginName"></param>
        /// <param name="password"></param>
        protected void PopulateGroup(string query, string domain, Dictionary<string, Guid> groupsDict, string loginName, string password)
        {
            try
            {
                string queryString = query;
                // A fresh generator per level collects only the names first seen at this level,
                // and these become the next query.
                GroupsQueryGenerator generator = new GroupsQueryGenerator();

                // Binds with the passed login and password on every level.
                using (DirectoryEntry de = new DirectoryEntry(PROTOCOL + domain, loginName, password))
                using (DirectorySearcher directorySearcher = new DirectorySearcher(de))
                {
                    directorySearcher.Filter = queryString;
                    directorySearcher.SearchScope = SearchScope.Subtree;
                    using (SearchResultCollection srCollection = directorySearcher.FindAll())
                    {
                        foreach (SearchResult searchResult in srCollection)
                        {
                            ProceedGroupsSearchResult(searchResult, groupsDict, generator);
                        }
                    }
                }
                // Recursion depth equals the number of nesting levels above the starting groups;
                // it stops once a level adds no new names.
                if (generator.HasValues)
                {
                    PopulateGroup(generator.Query, domain, groupsDict, loginName, password);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at debug level and swallowed. Groups added before the
                // failure stay in the dictionary.
                QLogger.Instance.DebugFormat("PopulateGroup failed. Exception: {0}", ex);
            }

        }

        /// <summary>
        /// Convert full LDAPish name to the "CN@DC.NAME.COM" format.
        /// </summary>
        /// <param name="ldapname"></param>
        /// <returns></returns>
        protected string parseFullName(string ldapname)
        {
            string fullname;
            string CN = string.Empty;
            System.Text.StringBuilder OU = new System.Text.StringBuilder();
            System.Text.StringBuilder DC = new System.Text.StringBuilder();

            // Escaped commas become "_" so the split on ',' below does not cut a name in two; the
            // comma is never restored.
            ldapname = ldapname.Replace("\\,", "_"); //Hack to Escape ,
            // Escaped equals signs become three backslashes so the split on '=' leaves them inside
            // the value. The replacement at the end turns them back into '='.
            ldapname = ldapname.Replace("\\=", "\\\\\\");//Escape = isn't needed

            string[] names = ldapname.Split(new char[] { ',' });
            foreach (string name in names)
            {
                string[] tokens = name.Split(new char[] { '=' });
                switch (tokens[0])
                {
                    case "CN":
                        // The first CN is the object's own name; any later CN is a container and
                        // is prepended to the path like an OU.
                        if (CN == string.Empty)
                        {
                            CN = tokens[1];
                        }
                        else
                        {
                            OU.Insert(0, tokens[1]);
                            OU.Insert(0, '/');
                        }
                        break;
                    case "OU":
                        // Prepending reverses the order, so the path reads from the topmost unit
                        // down.
                        OU.Insert(0, tokens[1]);
                        OU.Insert(0, '/');
                        break;
                    case "DC":
                        // DC parts are joined with dots in their original order.
                        if (DC.Length != 0)
                        {
                            DC.Append('.');
                        }
                        DC.Append(tokens[1]);
                        break;
                    // Any other attribute type is ignored.
                    default:
                        break;
                }
            }
            fullname = string.Format("{0}@{1}{2}", CN, DC, OU);
            fullname = fullname.Replace("\\\\\\", "=");
            return fullname;
        }

    }
}
