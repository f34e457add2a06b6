/*
 * Returns an empty user list whatever ids are passed. ReturnValue is always set, but Succeeded is
 * never changed.
 */
namespace VdcDAL.AdBroker
{
    using System.Collections.Generic;
    using System.DirectoryServices;
    using VdcUtils;

    internal class LUGetAdUserByUserIdListCommand : LUBrokerCommandBase
    {
        internal LUGetAdUserByUserIdListCommand(AdSearchByIdListParameters parameters) : base(parameters) { }

        protected override void ExecuteQuery()
        {
            List<AdUser> result = new List<AdUser>();
            ReturnValue = result;
        }
    }
}
