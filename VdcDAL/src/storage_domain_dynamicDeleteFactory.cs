/*
 * Builds the stored-procedure command that deletes one storage_domain_dynamic row by its Guid id.
 * It also maps the id parameter name back to the entity property id when a database error names
 * it; any other name raises ArgumentException.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class storage_domain_dynamicDeleteFactory : IDeleteFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructDeleteCommand(Database db, Guid id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Deletestorage_domain_dynamic");
            db.AddInParameter(dbCommand, "id", DbType.Guid, id);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "id":
                    return ("id");

                default:
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
