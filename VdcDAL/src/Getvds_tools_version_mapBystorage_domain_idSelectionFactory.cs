/*
 * Builds the dbo.Getvds_tools_version_mapBystorage_domain_id stored-procedure call, passing the
 * given Guid as the storage_domain_id parameter. It also maps a parameter name reported by a
 * database error back to the business-entity property with the same name.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Getvds_tools_version_mapBystorage_domain_idSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {

        #region ISelectionFactory<Guid> Members

        public DbCommand ConstructSelectCommand(Database db, System.Guid storage_domain_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getvds_tools_version_mapBystorage_domain_id");
            db.AddInParameter(dbCommand, "storage_domain_id", DbType.Guid, storage_domain_id);
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "storage_domain_id":
                    return "storage_domain_id";
                default:
                    // Only "storage_domain_id" maps; any other name throws ArgumentException with
                    // that name as ParamName, so an unexpected name in a validation message
                    // surfaces as an argument error.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
