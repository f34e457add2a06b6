/*
 * Builds the insert command that links a permission to a tag and maps the two parameter names back
 * to properties for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factories

    // Insert
    internal class tags_permissions_mapInsertFactory : IInsertFactory<tags_permissions_map>, IDbToBusinessEntityNameMapper
    {
        #region IInsertFactory<tags_permissions_map> Members
        /// <summary>
        /// Both values are always sent: permission_id as a Guid and tag_id as an Int32. These are
        /// the same types the row factory for this table reads.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, tags_permissions_map tags_permissions_map)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Inserttags_permissions_map");
            db.AddInParameter(cmd, "permission_id", DbType.Guid, tags_permissions_map.permission_id);
            db.AddInParameter(cmd, "tag_id", DbType.Int32, tags_permissions_map.tag_id);
            return cmd;
        }
        #endregion
        #region IInsertFactory<tags_permissions_map> Members
        /// <summary>
        /// Left empty: both columns come from the caller, so no generated key is read back after
        /// the insert.
        /// </summary>
        public void SetNewID(Database db,DbCommand command, tags_permissions_map tags_permissions_map)
        {
            
        }
        #endregion
        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// Names map to themselves; any other name throws ArgumentException carrying that name.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "permission_id":
                    return "permission_id";
                case "tag_id":
                    return "tag_id";
                default:
                    throw new System.ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
    #endregion
}
