/*
 * Builds the dbo.Getvds_spm_id_mapByvds_id command with one Int32 input named vds_id. The matching
 * name mapper accepts only "vds_id".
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
    internal class Getvds_spm_id_mapByvds_idSelectionFactory : ISelectionFactory<int>
    {
        #region ISelectionFactory<int> Members

        /// <summary>
        /// The int is passed through unchecked, so zero or negative ids are sent as given. The
        /// command is built here and executed elsewhere.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, int vds_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getvds_spm_id_mapByvds_id");

            db.AddInParameter(dbCommand, "vds_id", System.Data.DbType.Int32, vds_id);

            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        /// <summary>
        /// Exact, case-sensitive match. "vds_id" maps to itself; any other value, null included,
        /// reaches default and throws ArgumentException naming the rejected string as ParamName.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vds_id":return "vds_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
}
