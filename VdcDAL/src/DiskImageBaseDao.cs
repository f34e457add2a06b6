/*
 * Turns disk image rows into DiskImage objects and builds the stored-procedure commands that
 * insert, update and delete images, all through one factory class that the generic broker calls by
 * interface. Construct copies each named column into the matching property and skips NULL columns,
 * so those properties keep their defaults. Insert and update each create their own procedure
 * command and then run the shared ConstructChangeCommand, so both procedures receive the same
 * parameter set. Delete sends only the image key. The empty subclasses reuse this behaviour under
 * separate type names, one per select or change operation.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factories

    /// <summary>
    /// Fills every role the broker needs for DiskImage: row reader, update, insert and delete
    /// command builder, and the mapper that turns a parameter name from a database error back into
    /// a property name. It holds no state, so one instance can serve any number of calls.
    /// </summary>
    internal class ImageDiskBaseFactory : 
        IDomainObjectFactory<DiskImage>, 
        IUpdateFactory<DiskImage>,
        IInsertFactory<DiskImage>,
        IDeleteFactory<Guid>,
        IDbToBusinessEntityNameMapper
    {
        #region IDomainObjectFactory<DiskImage> Members


        /// <summary>
        /// Reads only the row the reader is already positioned on and never calls Read, so the
        /// caller must advance the reader first. Columns are found by name, so their order does not
        /// matter, but every column named here must be in the result set.
        /// </summary>
        public DiskImage Construct(IDataReader reader)
        {
            DiskImage temp = new DiskImage();
            int index = reader.GetOrdinal("creation_date");
            if (!reader.IsDBNull(index))
                temp.creation_date = reader.GetDateTime(index);
            index = reader.GetOrdinal("actual_size");
            if (!reader.IsDBNull(index))
                temp.actual_size = reader.GetInt64(index);
            index = reader.GetOrdinal("image_guid");
            if (!reader.IsDBNull(index))
                temp.image_guid = reader.GetGuid(index);
            index = reader.GetOrdinal("active");
            if (!reader.IsDBNull(index))
                temp.active = reader.GetBoolean(index);
            index = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(index))
                temp.vm_guid = reader.GetGuid(index);
            index = reader.GetOrdinal("internal_drive_mapping");
            if (!reader.IsDBNull(index))
                temp.internal_drive_mapping = reader.GetString(index);
            index = reader.GetOrdinal("it_guid");
            if (!reader.IsDBNull(index))
                temp.it_guid = reader.GetGuid(index);
            index = reader.GetOrdinal("size");
            if (!reader.IsDBNull(index))
                temp.size = reader.GetInt64(index);
            index = reader.GetOrdinal("description");
            if (!reader.IsDBNull(index))
                temp.description = reader.GetString(index);
            index = reader.GetOrdinal("app_list");
            if (!reader.IsDBNull(index))
                temp.appList = reader.GetString(index);
            index = reader.GetOrdinal("ParentId");
            if (!reader.IsDBNull(index))
                temp.ParentId = reader.GetGuid(index);
            index = reader.GetOrdinal("imageStatus");
            // Enum columns arrive as Int32 and are cast directly, so a stored 2 becomes
            // (ImageStatus)2 whether or not a named member has that value.
            if (!reader.IsDBNull(index))
                temp.imageStatus = (ImageStatus)reader.GetInt32(index);
            index = reader.GetOrdinal("lastModified");
            if (!reader.IsDBNull(index))
                temp.lastModified = reader.GetDateTime(index);
            index = reader.GetOrdinal("volume_type");
            if (!reader.IsDBNull(index))
                temp.volume_type = (VolumeType)reader.GetInt32(index);
            index = reader.GetOrdinal("vm_snapshot_id");
            if (!reader.IsDBNull(index))
                temp.vm_snapshot_id = reader.GetGuid(index);
            index = reader.GetOrdinal("storage_id");
            if (!reader.IsDBNull(index))
                temp.storage_id = reader.GetGuid(index);
            index = reader.GetOrdinal("storage_path");
            if (!reader.IsDBNull(index))
                temp.storage_path = reader.GetString(index);
            index = reader.GetOrdinal("image_group_id");
            if (!reader.IsDBNull(index))
                temp.image_group_id = reader.GetGuid(index);
            index = reader.GetOrdinal("storage_pool_id");
            if (!reader.IsDBNull(index))
                temp.storage_pool_id = reader.GetGuid(index);
            index = reader.GetOrdinal("volume_format");
            if (!reader.IsDBNull(index))
                temp.volume_format = (VolumeFormat)reader.GetInt32(index);
            index = reader.GetOrdinal("disk_type");
            if (!reader.IsDBNull(index))
                temp.disk_type = (DiskType)reader.GetInt32(index);
            index = reader.GetOrdinal("disk_interface");
            if (!reader.IsDBNull(index))
                temp.disk_interface = (DiskInterface)reader.GetInt32(index);
            index = reader.GetOrdinal("boot");
            if (!reader.IsDBNull(index))
                temp.boot = reader.GetBoolean(index);
            index = reader.GetOrdinal("wipe_after_delete");
            if (!reader.IsDBNull(index))
                temp.wipe_after_delete = reader.GetBoolean(index);
            index = reader.GetOrdinal("propagate_errors");
            if (!reader.IsDBNull(index))
                temp.propagate_errors = (PropagateErrors)reader.GetInt32(index);
            index = reader.GetOrdinal("read_rate");
            if (!reader.IsDBNull(index))
                temp.read_rate = reader.GetInt32(index);
            index = reader.GetOrdinal("write_rate");
            if (!reader.IsDBNull(index))
                temp.write_rate = reader.GetInt32(index);
            // actual_size, active, vm_guid, storage_path, storage_pool_id, read_rate and
            // write_rate are read here, but ConstructChangeCommand sends none of them.
            return temp;
        }

        #endregion

        #region IUpdateFactory<DiskImage> Members
        /// <summary>
        /// Adds the parameters shared by the insert and update procedures to the command it is
        /// given and returns that same command. Value-type fields are always sent. Strings are sent
        /// only when non-null, and nullable Guids only when they have a value. An absent value
        /// therefore leaves the parameter off the command entirely instead of sending NULL.
        /// </summary>
        public DbCommand ConstructChangeCommand(Database db, DbCommand command, DiskImage diskImage)
        {
            db.AddInParameter(command, "creation_date", DbType.DateTime, diskImage.creation_date);
            db.AddInParameter(command, "image_guid", DbType.Guid, diskImage.image_guid);
            if (diskImage.internal_drive_mapping != null)
                db.AddInParameter(command, "internal_drive_mapping", DbType.String, diskImage.internal_drive_mapping);
            db.AddInParameter(command, "it_guid", DbType.Guid, diskImage.it_guid);
            db.AddInParameter(command, "size", DbType.Int64, diskImage.size);
            if (diskImage.description != null)
                db.AddInParameter(command, "description", DbType.String, diskImage.description);
            if (diskImage.appList != null)
                db.AddInParameter(command, "app_list", DbType.String, diskImage.appList);
            db.AddInParameter(command, "ParentId", DbType.Guid, diskImage.ParentId);
            // Enum fields are written as their Int32 values, which Construct casts back on read.
            db.AddInParameter(command, "imageStatus", DbType.Int32, (int)diskImage.imageStatus);
            db.AddInParameter(command, "lastModified", DbType.DateTime, diskImage.lastModified);
            db.AddInParameter(command, "volume_type", DbType.Int32, (int)diskImage.volume_type);
            db.AddInParameter(command, "volume_format", DbType.Int32, (int)diskImage.volume_format);
            db.AddInParameter(command, "disk_type", DbType.Int32, (int)diskImage.disk_type);
            if (diskImage.storage_id.HasValue)
                db.AddInParameter(command, "storage_id", DbType.Guid, diskImage.storage_id);
            if (diskImage.vm_snapshot_id.HasValue)
                db.AddInParameter(command, "vm_snapshot_id", DbType.Guid, diskImage.vm_snapshot_id);
            if (diskImage.image_group_id.HasValue)
                db.AddInParameter(command, "image_group_id", DbType.Guid, diskImage.image_group_id);            
            db.AddInParameter(command, "disk_interface", DbType.Int32, (int)diskImage.disk_interface);
            db.AddInParameter(command, "boot", DbType.Boolean, diskImage.boot);
            db.AddInParameter(command, "wipe_after_delete", DbType.Boolean, diskImage.wipe_after_delete);
            db.AddInParameter(command, "propagate_errors", DbType.Int32, (int)diskImage.propagate_errors);
            
            return command;
        }
        /// <summary>
        /// Update and insert differ only in the stored procedure they name; the parameter list
        /// comes from ConstructChangeCommand.
        /// </summary>
        public DbCommand ConstructUpdateCommand(Database db, DiskImage diskImage)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.UpdateImage");
            return ConstructChangeCommand(db, cmd, diskImage);
        }
        #endregion

        #region IInsertFactory<DiskImage> Members
        public DbCommand ConstructInsertCommand(Database db, DiskImage diskImage)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.InsertImage");
            return ConstructChangeCommand(db, cmd, diskImage);
        }
        /// <summary>
        /// Left empty: image_guid is supplied by the caller as an input parameter, so no generated
        /// key needs copying back after the insert.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, DiskImage diskImage)
        {
        }
        #endregion

        #region IDeleteFactory<System.Guid> Members
        /// <summary>
        /// Deletes by key alone; the Guid passed in becomes the procedure's image_guid parameter.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, Guid image_guid)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.DeleteImage");
            db.AddInParameter(cmd, "image_guid", DbType.Guid, image_guid);
            return cmd;
        }
        #endregion
        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// Translates a parameter name reported by a stored procedure error into the DiskImage
        /// property it belongs to, and every listed name maps to itself. Only the listed names are
        /// recognised. app_list, ParentId, imageStatus and lastModified are sent by
        /// ConstructChangeCommand but reach the default branch.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "creation_date":
                    return "creation_date";
                // current_MB_size is accepted here even though no other method in this class reads
                // or writes such a column.
                case "current_MB_size":
                    return "current_MB_size";
                case "image_guid":
                    return "image_guid";
                case "internal_drive_mapping":
                    return "internal_drive_mapping";
                case "it_guid":
                    return "it_guid";
                case "size":
                    return "size";
                case "vm_guid":
                    return "vm_guid";
                case "description":
                    return "description";
                case "volume_type":
                    return "volume_type";
                case "storage_id":
                    return "storage_id";
                case "vm_snapshot_id":
                    return "vm_snapshot_id";
                case "storage_path":
                    return "storage_path";
                case "image_group_id":
                    return "image_group_id";
                case "storage_pool_id":
                    return "storage_pool_id";
                case "volume_format":
                    return "volume_format";
                case "disk_type":
                    return "disk_type";
                case "disk_interface":
                    return "disk_interface";
                case "boot":
                    return "boot";
                case "wipe_after_delete":
                    return "wipe_after_delete";
                case "propagate_errors":
                    return "propagate_errors";
                default:
                    // Unknown names throw ArgumentException. Its message is the
                    // InvalidParameterName resource text and its parameter name is the
                    // unrecognised name.
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }




    // Select factories for each Select method
    internal class GetAllFromImagesFactory : ImageDiskBaseFactory { }

    /// <summary>
    /// These subclasses add nothing, so every operation using one of them reads rows and builds
    /// commands exactly as ImageDiskBaseFactory does.
    /// </summary>
    internal class GetImageByImageGuidFactory : ImageDiskBaseFactory { }

    internal class GetImagesByVmGuidFactory : ImageDiskBaseFactory { }

    internal class GetSnapshotsByVmSnapshotIdFactory : ImageDiskBaseFactory { }

    internal class GetSnapshotsByImageGroupIdFactory : ImageDiskBaseFactory { }

    // Update, insert, and delete factories
    internal class DiskImageUpdateFactory : ImageDiskBaseFactory { }

    internal class DiskImageInsertFactory : ImageDiskBaseFactory { }

    internal class DiskImageDeleteFactory : ImageDiskBaseFactory { }

    #endregion

}
