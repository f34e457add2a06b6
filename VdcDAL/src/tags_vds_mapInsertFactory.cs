/*
 * Builds the dbo.Inserttags_vds_map command that links a tag to a vds entry, binding both the
 * tag_id and the vds_id as 32-bit integers with no null checks. SetNewID leaves the map entry
 * unchanged after insert. The name mapper maps tag_id and vds_id to same-named properties and
 * throws ArgumentException for any other name.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class tags_vds_mapInsertFactory : IInsertFactory<tags_vds_map>, IDbToBusinessEntityNameMapper
    {
    #region IInsertFactory<tags_vds_map> Members

    public DbCommand ConstructInsertCommand(Database db, tags_vds_map tags_vds_map)
    {
      DbCommand dbc = db.GetStoredProcCommand("dbo.Inserttags_vds_map");
      db.AddInParameter(dbc, "tag_id", DbType.Int32, tags_vds_map.tag_id);
      db.AddInParameter(dbc, "vds_id", DbType.Int32, tags_vds_map.vds_id);

      return dbc;
    }

    #endregion

    #region INewIDFactory Members

    public void SetNewID(Database db, DbCommand command, tags_vds_map tags_vds_map)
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
        case "vds_id":
          return "vds_id";
        default:
          throw new ArgumentException(String.Format(
            CultureInfo.CurrentCulture,
            GenericResources.InvalidParameterName), dbParameter);
      }
    }

    #endregion
    }
}
