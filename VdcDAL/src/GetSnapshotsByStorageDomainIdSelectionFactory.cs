/*
 * Builds the command for the dbo.GetSnapshotsByStorageDomainId stored procedure from one storage
 * domain id. It also translates that procedure's parameter name back to a business property name,
 * which the repositories use when reporting database errors.
 */
using System.Globalization;
using System;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetSnapshotsByStorageDomainIdSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<Guid> Members

        public DbCommand ConstructSelectCommand(Database db, Guid storage_domain_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetSnapshotsByStorageDomainId");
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
                    // Only storage_domain_id is known. Any other name throws ArgumentException,
                    // with the resource text as the message and the unknown name as ParamName.
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
