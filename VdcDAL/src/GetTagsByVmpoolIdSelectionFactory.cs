/*
 * Builds the command for dbo.GetTagsByVmpoolId, sending the caller's string as the "vm_pool_ids"
 * parameter, and maps that single name back to itself for error reporting.
 */
using System;

using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Selection Factory

    internal class GetTagsByVmpoolIdSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        public GetTagsByVmpoolIdSelectionFactory()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, string vm_pool_ids)
        {

            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetTagsByVmpoolId");

            db.AddInParameter(dbCommand, "vm_pool_ids", System.Data.DbType.String, vm_pool_ids);            
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {

            switch (dbParameter)
            {

                // This is the only accepted name; anything else, including a name taken from
                // another procedure's error message, ends in ArgumentException.
                case "vm_pool_ids": return "vm_pool_ids";

                default: throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

    #endregion
}
