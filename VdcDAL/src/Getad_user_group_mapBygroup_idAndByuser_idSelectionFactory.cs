/*
 * Builds the command for dbo.Getad_user_group_mapBygroup_idAndByuser_id from an identity that
 * carries a group id and a user id. It also tells the broker which entity property each command
 * parameter corresponds to.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class Getad_user_group_mapBygroup_idAndByuser_idSelectionFactory : ISelectionFactory<Getad_user_group_mapBygroup_idAndByuser_idIdentity>,
                            IDbToBusinessEntityNameMapper
    {
        public Getad_user_group_mapBygroup_idAndByuser_idSelectionFactory() { }
        public DbCommand ConstructSelectCommand(Database db,Getad_user_group_mapBygroup_idAndByuser_idIdentity getad_user_group_mapBygroup_idAndByuser_idIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getad_user_group_mapBygroup_idAndByuser_id");
            // Both Guids are added as input parameters, group_id first and then user_id. Each one
            // takes its value from the identity's matching property.
            db.AddInParameter(dbCommand, "group_id", DbType.Guid, getad_user_group_mapBygroup_idAndByuser_idIdentity.Group_id);
            db.AddInParameter(dbCommand, "user_id", DbType.Guid, getad_user_group_mapBygroup_idAndByuser_idIdentity.User_id);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // The two parameter names map to properties with the same names, and anything else
            // throws ArgumentException with the name as paramName.
            switch(dbParameter)
            {
              case "group_id":      return "group_id";
              case "user_id":      return "user_id";
              default: throw new ArgumentException(
                 String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter
              );
            }
        }
    }

}
