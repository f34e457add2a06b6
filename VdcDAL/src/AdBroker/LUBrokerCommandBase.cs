/*
 * Shared base for commands that work on the machine's own accounts through the WinNT directory
 * provider. Execute logs the command name, runs the subclass's ExecuteQuery and swallows any
 * exception. Callers therefore always get the result object back and must read Succeeded to learn
 * the outcome. The helpers turn an LDAP-style query term into a regex and turn directory entries
 * into user and group records, each with a Guid built from its SID.
 */
namespace VdcDAL.AdBroker
{
    using System;
    using System.DirectoryServices;
    using System.Security.Principal;
    using System.Text.RegularExpressions;
    using VdcUtils;

    internal abstract class LUBrokerCommandBase : BrokerCommandBase
    {
        protected abstract void ExecuteQuery();

        protected override string PROTOCOL
        {
            get { return "LDAP://"; }
        }

        protected LUBrokerCommandBase(AdBrokerBaseParameters parameters) : base(parameters){}

        public override AdReturnValueBase Execute()
        {
            try
            {
                QLogger.Instance.InfoFormat("Running LocalUser command: {0}", GetType().Name);
                ExecuteQuery();
            }
            catch (Exception ex)
            {
                QLogger.Instance.Warn("Failed LocalUser command " + GetType().Name + " , user: " + Domain + "\\" + LoginName, ex);
            }

            return _adReturnValue;
        }

        protected Regex queryToRegex(string query, string pattern)
        {
            Regex res = null;
            // Returns null when the attribute name is absent (the match is case-sensitive);
            // callers treat null as "no filter".
            if (query.Contains(pattern))
            {
                // Worked example: query "(&(givenname=jo*)(objectClass=user))" with pattern
                // "givenname" yields the substring "givenname=jo*)(…". Splitting it on '(' ')' '='
                // makes element 1 "jo*", so the regex is ^(jo.*)$ and ignores case.
                string pattern_val = query.Substring(query.IndexOf(pattern)).Split(new char[] { '(', ')', '=' })[1].Trim();
                res = new Regex("^(" + pattern_val.Replace("*", ".*") + ")$", RegexOptions.IgnoreCase);
            }
            return res;
        }

        protected AdUser populateUser(DirectoryEntry child)
        {
            AdUser user = new AdUser();
            byte[] sid = (byte[])child.Properties["ObjectSid"].Value;
            user.UserId = sidToGuid(sid);
            user.Name = child.Properties["FullName"].Value.ToString();
            user.UserName = child.Name;
            // Local accounts are recorded with the machine name as their domain controller; groups
            // likewise get it as their domain.
            user.DomainControler = Environment.MachineName;
            if (child.Properties.Contains("PasswordExpired"))
            {
                // These flags are optional. A nonzero value means true, and a missing property
                // leaves the AdUser default.
                user.PasswordExpired = ((int)child.Properties["PasswordExpired"].Value == 0 ? false : true);
            }
            if (child.Properties.Contains("AccountDisabled"))
            {
                user.LockedOrDisabled = ((int)child.Properties["AccountDisabled"].Value == 0 ? false : true);
            }

            return user;
        }

        protected ad_groups populateGroup(DirectoryEntry child)
        {
            ad_groups group = new ad_groups();
            byte[] sid = (byte[])child.Properties["ObjectSid"].Value;
            group.id = sidToGuid(sid);
            group.name = child.Name;
            group.domain = Environment.MachineName;
            return group;
        }

        protected Guid sidToGuid(byte[] sid)
        {
            byte[] value = new byte[16];
            // A 16-byte SID is used unchanged; for a longer one the bytes are copied from its end.
            if (sid.Length == 16)
                value = sid;

            if (sid.Length > 16)
            {
                int dif = sid.Length - 16;
                for (int i = 0; i < 15; i++)
                {
                    value[i] = sid[i + dif];
                }
            }

            return new Guid(value);
        }
    }
}
