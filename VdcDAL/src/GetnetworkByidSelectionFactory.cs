/*
 * Builds the stored-procedure command that fetches one network by its Guid id, and maps the id
 * parameter name back to the entity property id.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class GetnetworkByidSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, Guid id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetnetworkByid");
            db.AddInParameter(dbCommand, "id", DbType.Guid, id);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "id":
                    return ("id");

                // The throw sits in the default branch rather than after the switch, but an
                // unknown name gives the same ArgumentException.
                default:
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
