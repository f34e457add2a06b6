/*
 * Builds the dbo.Getvds_spm_id_mapBystorage_pool_idAndByvds_spm_id command from one vds_spm_id_map
 * entity. The entity supplies two inputs: a Guid storage_pool_id and an Int32 vds_spm_id. The name
 * mapper accepts exactly those two parameter names.
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;

namespace VdcDAL
{
    /// <summary>
    /// Factory for the vds_spm_id_map table.
    /// </summary>
    internal class Getvds_spm_id_mapBystorage_pool_idAndByvds_spm_idSelectionFactory : ISelectionFactory<vds_spm_id_map>
    {
        #region ISelectionFactory<vds_spm_id_map> Members

        /// <summary>
        /// Both values are read from the passed entity, not from separate arguments. A caller that
        /// wants a lookup must fill both storage_pool_id and vds_spm_id first. Whatever the entity
        /// holds, defaults included, is sent unchanged.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, vds_spm_id_map vds_spm_id_map)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getvds_spm_id_mapBystorage_pool_idAndByvds_spm_id");

            db.AddInParameter(dbCommand, "storage_pool_id", System.Data.DbType.Guid, vds_spm_id_map.storage_pool_id);
            db.AddInParameter(dbCommand, "vds_spm_id", System.Data.DbType.Int32, vds_spm_id_map.vds_spm_id);

            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Each accepted name maps to the identically spelled property. Matching is exact and
            // case-sensitive; any other string, null included, falls through to default and
            // throws.
            switch (dbParameter)
            {
                case "storage_pool_id":
                    return "storage_pool_id";
                case "vds_spm_id":
                    return "vds_spm_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
