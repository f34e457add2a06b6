/*
 * Builds the stored-procedure command for the time-leased users and VMs lookup, binding a Guid
 * group id and an Int32 pool id from one identity object, and maps the two database parameter
 * names back to entity property names.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetTimeLeasedUsersVmsByGroupIdAndPoolIdSelectionFactory : 
      ISelectionFactory<GetTimeLeasedUsersVmsByGroupIdAndPoolIdIdentity>
    {

        public GetTimeLeasedUsersVmsByGroupIdAndPoolIdSelectionFactory() : base()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, 
        GetTimeLeasedUsersVmsByGroupIdAndPoolIdIdentity 
        getTimeLeasedUsersVmsByGroupIdAndPoolIdIdentity)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetTimeLeasedUsersVmsByGroupIdAndPoolId");
            // Parameters are bound by name, so groupId and vm_pool_id must match the names the
            // stored procedure declares.
            db.AddInParameter(cmd, "groupId", DbType.Guid, 
              getTimeLeasedUsersVmsByGroupIdAndPoolIdIdentity.GroupId);
            db.AddInParameter(cmd, "vm_pool_id", DbType.Int32, 
              getTimeLeasedUsersVmsByGroupIdAndPoolIdIdentity.Vm_pool_id);
            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "groupId":
                    return "groupId";
                case "vm_pool_id":
                    return "vm_pool_id";
                // Any other name throws an ArgumentException whose ParamName is the unknown name.
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, 
                    GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
