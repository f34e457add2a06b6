/*
 * Builds the dbo.Deletetags_vds_map command from an identity object carrying two Int32 keys,
 * tag_id and vds_id. The name mapper accepts exactly those two parameter names.
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;

namespace VdcDAL
{
    /// <summary>
    /// Factory for the tags_vds_map table.
    /// </summary>
    internal class tags_vds_mapDeleteFactory : IDeleteFactory<Deletetags_vds_mapIdentity>
    {
        #region IDeleteFactory<Deletetags_vds_mapIdentity> Members
        /// <summary>
        /// Both keys come from the identity object's Tag_id and Vds_id properties and are bound as
        /// lower-case tag_id and vds_id. The pair is sent unchecked, and the command is returned
        /// for the caller to execute.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, Deletetags_vds_mapIdentity deletetags_vds_mapIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Deletetags_vds_map");

            db.AddInParameter(dbCommand, "tag_id", System.Data.DbType.Int32, deletetags_vds_mapIdentity.Tag_id);
            db.AddInParameter(dbCommand, "vds_id", System.Data.DbType.Int32, deletetags_vds_mapIdentity.Vds_id);

            return dbCommand;
        }
        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only the exact strings "tag_id" and "vds_id" map, each to itself. Any other value,
            // null included, reaches default and throws with the rejected string as ParamName.
            switch (dbParameter)
            {
                case "tag_id":
                    return "tag_id";
                case "vds_id":
                    return "vds_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
}
