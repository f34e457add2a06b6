/*
 * Builds the stored-procedure command that selects storage pool ISO map rows for one storage id,
 * sent as the Guid parameter storage_id. It also maps that parameter name back to the entity
 * property of the same name for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class Getstorage_pool_iso_mapsBystorage_idSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, Guid storage_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getstorage_pool_iso_mapsBystorage_id");
            db.AddInParameter(dbCommand, "storage_id", DbType.Guid, storage_id);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {

                case "storage_id":
                    return ("storage_id");
    
            }
            // Any other name raises ArgumentException.
            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
