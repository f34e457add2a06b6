/*
 * Finds a local user by id. It walks every entry under the machine's WinNT root, fully populates
 * each user, and compares the Guid built from its SID with the requested id. The first match is
 * returned with Succeeded set; with no match, the result is left untouched.
 */
namespace VdcDAL.AdBroker
{
    using System;
    using System.DirectoryServices;
    using VdcUtils;

    internal class LUGetAdUserByUserIdCommand : LUBrokerCommandBase
    {

        private Guid UserId
        {
            get { return ((AdSearchByIdParameters)Parameters).Id; }
        }

        internal LUGetAdUserByUserIdCommand(AdSearchByIdParameters parameters) : base(parameters) { }

        protected override void ExecuteQuery()
        {
            string path = "WinNT://" + Environment.MachineName;
            DirectoryEntry entry = new DirectoryEntry(path);
            foreach (DirectoryEntry child in entry.Children)
            {
                if (child.SchemaClassName == "User")
                {
                    AdUser user = populateUser(child);
                    if (user.UserId == UserId)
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
