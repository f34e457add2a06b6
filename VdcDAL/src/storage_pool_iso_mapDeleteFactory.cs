/*
 * Builds the delete command for a storage_pool_iso_map row. Its key is a storage id and a storage
 * pool id carried in one identity object, and the factory maps both parameter names back to
 * identically named properties.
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
    internal class storage_pool_iso_mapDeleteFactory : IDeleteFactory<Deletestorage_pool_iso_mapIdentity>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructDeleteCommand(Database db, Deletestorage_pool_iso_mapIdentity deletestorage_pool_iso_mapIdentity)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Deletestorage_pool_iso_map");

            // Both Guids come from the same identity object, so callers build one identity for
            // each pair they delete.
            db.AddInParameter(command, "storage_id", DbType.Guid, deletestorage_pool_iso_mapIdentity.Storage_id);
            db.AddInParameter(command, "storage_pool_id", DbType.Guid, deletestorage_pool_iso_mapIdentity.Storage_pool_id);
            return command;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {

                case "storage_id":
                    return "storage_id";

                case "storage_pool_id":
                    return "storage_pool_id";

                // Names other than storage_id and storage_pool_id throw ArgumentException.
                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
