/*
 * Builds the stored-procedure command that force-deletes a storage domain by its Guid, and maps
 * the procedure's parameter name back to the entity property name for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Deletion factory: Force_Delete_storage_domain
    /// </summary>
    internal class ForceDeleteStorageDomainFactory : IDeleteFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructDeleteCommand(Database db, Guid storage_domain_id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Force_Delete_storage_domain");

            // This parameter name has to match the name listed in the mapper below.
            db.AddInParameter(command, "storage_domain_id", DbType.Guid, storage_domain_id);

            return command;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "storage_domain_id":
                    return "storage_domain_id";

                default:
                    // Any name other than storage_domain_id throws ArgumentException, with the
                    // unmatched name as the parameter name.
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
