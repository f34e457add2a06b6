/*
 * Builds the stored-procedure command that fetches one VM interface by its Guid id, and maps the
 * id parameter name back to the entity property id for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class Getvm_interfaceByidSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, Guid id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getvm_interfaceByid");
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
                    // Any name other than id falls to the default branch and raises
                    // ArgumentException.
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
