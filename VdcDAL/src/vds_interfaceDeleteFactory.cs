/*
 * Builds the dbo.Deletevds_interface command with one Guid input named id. The name mapper
 * recognises only "id".
 */
using VdcDAL.DbBroker.Generic;
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;

namespace VdcDAL
{
    /// <summary>
    /// Factory for the vds_interface table.
    /// </summary>
    internal class vds_interfaceDeleteFactory : IDeleteFactory<Guid>
    {
        #region IDeleteFactory<Guid> Members

        /// <summary>
        /// The Guid argument is bound unchanged; no value, including Guid.Empty, is rejected.
        /// Running the returned command is up to the caller.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, Guid id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Deletevds_interface");

            db.AddInParameter(dbCommand, "id", System.Data.DbType.Guid, id);

            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Exact, case-sensitive match: only "id" maps, to itself. Any other name or null hits
            // default and throws ArgumentException naming it as ParamName.
            switch (dbParameter)
            {
                case "id":
                    return "id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
}
