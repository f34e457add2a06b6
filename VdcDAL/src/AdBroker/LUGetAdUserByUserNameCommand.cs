/*
 * Looks up a local user by account name. It scans every user under the machine's WinNT root and
 * returns the first whose name matches. Succeeded is set only when a match is found.
 */
namespace VdcDAL.AdBroker
{
    using System;
    using System.DirectoryServices;
    using System.Security.Principal;
    using VdcUtils;

    internal class LUGetAdUserByUserNameCommand : LUBrokerCommandBase
    {
        private string UserName
        {
            get { return ((AdSearchByUserNameParameters)Parameters).UserName; }
        }

        internal LUGetAdUserByUserNameCommand(AdSearchByUserNameParameters parameters) : base(parameters) { }

        protected override void ExecuteQuery()
        {
            string path = "WinNT://" + Environment.MachineName;
            DirectoryEntry entry = new DirectoryEntry(path);
            foreach (DirectoryEntry child in entry.Children)
            {
                if (child.SchemaClassName == "User")
                {
                    AdUser user = populateUser(child);
                    // The comparison ignores case, so a requested "Admin" matches a stored account
                    // name "admin".
                    if (String.Compare(user.UserName, UserName, true) == 0)
                    {
                        ReturnValue = user;
                        Succeeded = true;
                        break;
                    }
                }
            }
        }
    }
}
