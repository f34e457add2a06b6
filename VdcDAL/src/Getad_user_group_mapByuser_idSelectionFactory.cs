/*
 * Builds the command for dbo.Getad_user_group_mapByuser_id from an identity that carries only a
 * user id. It also maps that one parameter name back to its entity property for the broker.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class Getad_user_group_mapByuser_idSelectionFactory : ISelectionFactory<Getad_user_group_mapByuser_idIdentity>,
                            IDbToBusinessEntityNameMapper
    {
        public Getad_user_group_mapByuser_idSelectionFactory() { }
        public DbCommand ConstructSelectCommand(Database db,Getad_user_group_mapByuser_idIdentity getad_user_group_mapByuser_idIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getad_user_group_mapByuser_id");
            // The identity's User_id is sent as the Guid input parameter user_id.
            db.AddInParameter(dbCommand, "user_id", DbType.Guid, getad_user_group_mapByuser_idIdentity.User_id);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // user_id maps to the property of the same name, and any other name throws
            // ArgumentException with that name as paramName.
            switch(dbParameter)
            {
              case "user_id":      return "user_id";
              default: throw new ArgumentException(
                 String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter
              );
            }
        }
    }

}
