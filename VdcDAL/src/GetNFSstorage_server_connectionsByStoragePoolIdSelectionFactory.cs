/*
 * Builds the stored-procedure command that selects NFS storage server connections for one storage
 * pool, passing the pool's Guid as storage_pool_id. It also maps that parameter name back to the
 * entity property name when a database error has to be reported against it.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class GetNFSstorage_server_connectionsByStoragePoolIdSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, Guid storage_pool_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetNFSstorage_server_connectionsByStoragePoolId");
            db.AddInParameter(dbCommand, "storage_pool_id", DbType.Guid, storage_pool_id);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {

                case "storage_pool_id":
                    return ("storage_pool_id");
    
            }
            // Every other name raises ArgumentException.
            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
