/*
 * Acts as both row mapper and command builder for the image_group_storage_domain_map link, which
 * is keyed by the pair image_group_id and storage_domain_id. Construct reads both Guid columns
 * from a reader row, while insert and delete each build their own stored procedure command and add
 * the same two Guid parameters. The empty subclasses for select, insert and delete all inherit
 * this behavior, so a change here affects every one of them.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
namespace VdcDAL
{
    internal class image_group_storage_domain_mapBaseFactory : IDomainObjectFactory<image_group_storage_domain_map>, IInsertFactory<image_group_storage_domain_map>, IDeleteFactory<image_group_storage_domain_map>
    {
        public image_group_storage_domain_map Construct(IDataReader reader)
        {
            image_group_storage_domain_map image_group_storage_domain_map = new image_group_storage_domain_map();
            int imageGroupIdOrdinal = reader.GetOrdinal("image_group_id");
            if (!reader.IsDBNull(imageGroupIdOrdinal))
            {
                image_group_storage_domain_map.image_group_id = reader.GetGuid(imageGroupIdOrdinal);
            }
            int storageDomainIdOrdinal = reader.GetOrdinal("storage_domain_id");
            if (!reader.IsDBNull(storageDomainIdOrdinal))
            {
                image_group_storage_domain_map.storage_domain_id = reader.GetGuid(storageDomainIdOrdinal);
            }
            return image_group_storage_domain_map;
        }
        /// <summary>
        /// Adds both ids to a command that already exists and returns it. ConstructInsertCommand
        /// relies on this method, so a parameter added here also reaches the insert procedure.
        /// </summary>
        public DbCommand ConstructChangeCommand(Database db, DbCommand command, image_group_storage_domain_map imageStorageMap)
        {
            db.AddInParameter(command, "image_group_id", DbType.Guid, imageStorageMap.image_group_id);
            db.AddInParameter(command, "storage_domain_id", DbType.Guid, imageStorageMap.storage_domain_id);
            return command;
        }
        public DbCommand ConstructInsertCommand(Database db, image_group_storage_domain_map imageStorageMap)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Insertimage_group_storage_domain_map");
            return ConstructChangeCommand(db, command, imageStorageMap);
        }
        /// <summary>
        /// Nothing is read back after the insert, since both key values come from the caller's
        /// object.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, image_group_storage_domain_map imageStorageMap)
        {
        }
        /// <summary>
        /// The delete adds the same two ids itself instead of calling ConstructChangeCommand, so
        /// both places must be changed together.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, image_group_storage_domain_map imageStorageMap)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Deleteimage_group_storage_domain_map");
            db.AddInParameter(command, "image_group_id", DbType.Guid, imageStorageMap.image_group_id);
            db.AddInParameter(command, "storage_domain_id", DbType.Guid, imageStorageMap.storage_domain_id);
            return command;
        }
        /// <summary>
        /// Each of the two parameter names maps to itself; any other name throws ArgumentException.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "image_group_id":
                    return "image_group_id";
                case "storage_domain_id":
                    return "storage_domain_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
