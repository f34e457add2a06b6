/*
 * Builds the select command for dbo.GetTagsByVdsId from a single string and maps that one
 * parameter name back for error reporting.
 */
using System.Data;
using System.Data.Common;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factories

    internal class GetTagsByVdsIdSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, string vds_ids)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetTagsByVdsId");
            // The whole vds_ids string is sent unchanged as one parameter. Any splitting into
            // separate ids happens in the procedure, not here.
            db.AddInParameter(cmd, "vds_ids", DbType.String, vds_ids);
            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vds_ids":
                    return "vds_ids";
                default:
                    throw new System.ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
    #endregion
}
