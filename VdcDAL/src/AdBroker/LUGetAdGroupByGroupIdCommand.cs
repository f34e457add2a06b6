/*
 * Finds a local group by id. It walks every entry under the machine's WinNT root, turns each
 * group's SID into a Guid and stops at the first one equal to the requested id. If none matches,
 * ReturnValue and Succeeded keep their prior values.
 */
namespace VdcDAL.AdBroker
{
    using System;
    using System.DirectoryServices;

    internal class LUGetAdGroupByGroupIdCommand : LUBrokerCommandBase
    {
        private Guid GroupId
        {
            get { return ((AdSearchByIdParameters)Parameters).Id; }
        }

        internal LUGetAdGroupByGroupIdCommand(AdSearchByIdParameters parameters) : base(parameters) { }

        protected override void ExecuteQuery()
        {
            string path = "WinNT://" + Environment.MachineName;
            DirectoryEntry entry = new DirectoryEntry(path);
            foreach (DirectoryEntry child in entry.Children)
            {
                if (child.SchemaClassName == "Group")
                {
                    ad_groups group = populateGroup(child);
                    if (group.id == GroupId)
                    {
                        ReturnValue = group;
                        Succeeded = true;
                        break;
                    }
                }
            }
        }
    }
}
