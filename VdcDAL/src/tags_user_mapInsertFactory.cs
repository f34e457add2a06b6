/*
 * Builds the dbo.Inserttags_user_map command that links a tag to a user, binding the integer
 * tag_id and the user GUID with no null checks. SetNewID leaves the map entry unchanged after
 * insert. The name mapper maps tag_id and user_id to same-named properties and throws
 * ArgumentException for any other name.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class tags_user_mapInsertFactory : IInsertFactory<tags_user_map>, IDbToBusinessEntityNameMapper
    {
    #region IInsertFactory<tags_user_map> Members

    public DbCommand ConstructInsertCommand(Database db, tags_user_map tags_user_map)
    {
      DbCommand dbc = db.GetStoredProcCommand("dbo.Inserttags_user_map");
      db.AddInParameter(dbc, "tag_id", DbType.Int32, tags_user_map.tag_id);
      db.AddInParameter(dbc, "user_id", DbType.Guid, tags_user_map.user_id);

      return dbc;
    }

    #endregion

    #region INewIDFactory Members

    public void SetNewID(Database db, DbCommand command, tags_user_map tags_user_map)
    {
    }

    #endregion

    #region IDbToBusinessEntityNameMapper Members

    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
      switch (dbParameter)
      {
        case "tag_id":
          return "tag_id";
        case "user_id":
          return "user_id";
        default:
          throw new ArgumentException(String.Format(
            CultureInfo.CurrentCulture,
            GenericResources.InvalidParameterName), dbParameter);
      }
    }

    #endregion
    }
}
