/*
 * Builds the stored-procedure delete command for a storage_domain_static row keyed by a single
 * Guid, and maps the id parameter name back to the property name.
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
    /// DeleteFactory
    /// </summary>
    internal class storage_domain_staticDeleteFactory : IDeleteFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructDeleteCommand(Database db, Guid id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Deletestorage_domain_static");

            db.AddInParameter(command, "id", DbType.Guid, id);
            return command;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {

                case "id":
                    return "id";

                // Only "id" is recognised. Any other name throws ArgumentException, with that name
                // as the parameter name.
                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
