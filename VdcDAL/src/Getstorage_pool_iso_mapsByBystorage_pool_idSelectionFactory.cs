/*
 * Builds the dbo.Getstorage_pool_iso_mapsByBystorage_pool_id command from a composite identity,
 * binding its Storage_id and Storage_pool_id as Guid input parameters, and maps the two parameter
 * names back for error messages.
 */
using System;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class Getstorage_pool_iso_mapsByBystorage_pool_idSelectionFactory : ISelectionFactory<Getstorage_pool_iso_mapsByBystorage_pool_idIdentity>,  IDbToBusinessEntityNameMapper
    {
         #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, Getstorage_pool_iso_mapsByBystorage_pool_idIdentity getstorage_pool_iso_mapsByBystorage_pool_idIdentity)
        {
            DbCommand cmd = null;

            cmd = db.GetStoredProcCommand("dbo.Getstorage_pool_iso_mapsByBystorage_pool_id");  
            // The procedure receives both storage_id and storage_pool_id from the one identity
            // argument, each sent as DbType.Guid.
            db.AddInParameter(cmd, "storage_id", DbType.Guid, getstorage_pool_iso_mapsByBystorage_pool_idIdentity.Storage_id);
            db.AddInParameter(cmd, "storage_pool_id", DbType.Guid, getstorage_pool_iso_mapsByBystorage_pool_idIdentity.Storage_pool_id);

            return cmd;

        }

         #endregion

         #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Each of the two known names is returned as is, e.g. "storage_id" yields
            // "storage_id"; any other throws ArgumentException.
            switch (dbParameter)
            {
                case "storage_id":
                    return "storage_id";
                case "storage_pool_id":
                    return "storage_pool_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
} 
