/*
 * Builds the dbo.InsertRole command for a role. Description and name are bound only when they are
 * not null, while the GUID id and the is_readonly flag are always bound. SetNewID leaves the role
 * unchanged, so it keeps the id it was sent with. The name mapper maps the four parameter names to
 * same-named properties and throws ArgumentException for any other name.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class rolesInsertFactory : IInsertFactory<roles>, IDbToBusinessEntityNameMapper
    {
    #region IInsertFactory<roles> Members

    public DbCommand ConstructInsertCommand(Database db, roles roles)
    {
      DbCommand dbc = db.GetStoredProcCommand("dbo.InsertRole");
      // A null description or name leaves that parameter off the command instead of sending a
      // database null.
      if (roles.description != null) {
        db.AddInParameter(dbc, "description", DbType.String, roles.description);
      }
      db.AddInParameter(dbc, "id", DbType.Guid, roles.id);
      if (roles.name != null) {
        db.AddInParameter(dbc, "name", DbType.String, roles.name);
      }

      db.AddInParameter(dbc, "is_readonly", DbType.Boolean, roles.is_readonly);

      return dbc;
    }

    #endregion

    #region INewIDFactory Members

    public void SetNewID(Database db, DbCommand command, roles roles)
    {
    }

    #endregion

    #region IDbToBusinessEntityNameMapper Members

    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
      switch (dbParameter)
      {
        case "description":
          return "description";
        case "id":
          return "id";
        case "name":
          return "name";
        case "is_readonly":
          return "is_readonly";

        default:
          throw new ArgumentException(String.Format(
            CultureInfo.CurrentCulture,
            GenericResources.InvalidParameterName), dbParameter);
      }
    }

    #endregion
    }
}
