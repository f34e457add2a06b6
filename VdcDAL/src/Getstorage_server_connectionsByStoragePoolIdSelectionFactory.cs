/*
 * Creates the dbo.Getstorage_server_connectionsByStoragePoolId command with storage_pool_id as its
 * one Guid parameter, and maps that name back when an error names it.
 */
using System;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class Getstorage_server_connectionsByStoragePoolIdSelectionFactory : ISelectionFactory<Guid>,  IDbToBusinessEntityNameMapper
    {
         #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, Guid storage_pool_id)
        {
            DbCommand cmd = null;

            cmd = db.GetStoredProcCommand("dbo.Getstorage_server_connectionsByStoragePoolId");  
            // The parameter name is repeated in the mapper below; both must change together if the
            // procedure renames it.
            db.AddInParameter(cmd, "storage_pool_id", DbType.Guid, storage_pool_id);

            return cmd;

        }

         #endregion

         #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only "storage_pool_id" maps, to itself; other names throw ArgumentException carrying
            // the name.
            switch (dbParameter)
            {
                case "storage_pool_id":
                    return "storage_pool_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
} 
