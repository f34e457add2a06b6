/*
 * Builds the dbo.Getvds_spm_id_mapBystorage_pool_id command with a single Guid input named
 * storage_pool_id. The name mapper recognises only that parameter.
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
    internal class Getvds_spm_id_mapBystorage_pool_idSelectionFactory : ISelectionFactory<Guid>
    {
        #region ISelectionFactory<Guid> Members

        /// <summary>
        /// The Guid is bound exactly as passed; Guid.Empty is not treated specially. The command is
        /// returned unexecuted for the caller to run.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, Guid storage_pool_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getvds_spm_id_mapBystorage_pool_id");

            db.AddInParameter(dbCommand, "storage_pool_id", System.Data.DbType.Guid, storage_pool_id);

            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only the exact string "storage_pool_id" maps, and it maps to the same name. Anything
            // else, including null, hits default and raises ArgumentException with that string as
            // ParamName.
            switch (dbParameter)
            {
                case "storage_pool_id":return "storage_pool_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
