/*
 * Builds the dbo.GetVdsDynamicByVdsId command with one Int32 input named vds_id. The name mapper
 * accepts only that same name.
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;

namespace VdcDAL
{
    /// <summary>
    /// Factory for the vds_dynamic table.
    /// </summary>
    internal class GetVdsDynamicByVdsIdSelectionFactory : ISelectionFactory<int>
    {
        #region ISelectionFactory<int> Members

        /// <summary>
        /// The caller's int is bound as-is, with no range check, so zero or a negative id is still
        /// sent. The command is returned without being run.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, int vds_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVdsDynamicByVdsId");

            db.AddInParameter(dbCommand, "vds_id", System.Data.DbType.Int32, vds_id);

            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // The match is exact and case-sensitive, so only "vds_id" maps (to itself). "VDS_ID",
            // null or any other string reaches default and throws.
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
