/*
 * Builds one DiskImage from the current row of a data reader. Each column is located by name, read
 * with the typed getter that matches the property, and copied over only when it is not NULL, so a
 * NULL leaves that property at whatever DiskImage's constructor set. Integer columns that stand
 * for disk settings are cast straight to their enum types. The result set must include every
 * column named here, because GetOrdinal fails on a name that is absent.
 */
using System;
using System.Data;

namespace VdcDAL
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of readers. It never calls Read itself;
    /// the caller must place the reader on a row before each call to Construct.
    /// </summary>
    internal class GetSnapshotsByStorageDomainIdFactory
        : IDomainObjectFactory<DiskImage>
    {
        #region IDomainObjectFactory<DiskImage> Members

        /// <summary>
        /// Columns are matched by name, not position, so their order in the result set does not
        /// matter. A column's declared type must suit its getter, for example GetInt64 for size and
        /// GetGuid for the id columns.
        /// </summary>
        public DiskImage Construct(System.Data.IDataReader reader)
        {
            DiskImage item = new DiskImage();
            int ordinalActive = reader.GetOrdinal("active");
            // Reads active as a nullable bool and assigns only when it has a value. The effect is
            // the same as the IsDBNull checks below: a NULL keeps the default.
            var active = reader.IsDBNull(ordinalActive) ? null : (Nullable<bool>)reader.GetBoolean(ordinalActive);
            if (active != null)
            {
                item.active = active.Value;
            }
            int ordinalvmGuid = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(ordinalvmGuid))
            {
                item.vm_guid = reader.GetGuid(ordinalvmGuid);
            }

            int ordinalcreationDate = reader.GetOrdinal("creation_date");
            if (!reader.IsDBNull(ordinalcreationDate))
            {
                item.creation_date = reader.GetDateTime(ordinalcreationDate);
            }

            int ordinalactualSize = reader.GetOrdinal("actual_size");
            if (!reader.IsDBNull(ordinalactualSize))
            {
                item.actual_size = reader.GetInt64(ordinalactualSize);
            }

            int ordinaldescription = reader.GetOrdinal("description");
            if (!reader.IsDBNull(ordinaldescription))
            {
                item.description = reader.GetString(ordinaldescription);
            }

            int ordinalImageguid = reader.GetOrdinal("image_guid");
            if (!reader.IsDBNull(ordinalImageguid))
            {
                item.image_guid = reader.GetGuid(ordinalImageguid);
            }

            int ordinalinternalDriveMapping = reader.GetOrdinal("internal_drive_mapping");
            if (!reader.IsDBNull(ordinalinternalDriveMapping))
            {
                item.internal_drive_mapping = reader.GetString(ordinalinternalDriveMapping);
            }

            int ordinalItguid = reader.GetOrdinal("it_guid");
            if (!reader.IsDBNull(ordinalItguid))
            {
                item.it_guid = reader.GetGuid(ordinalItguid);
            }

            int ordinalopensize = reader.GetOrdinal("size");
            if (!reader.IsDBNull(ordinalopensize))
            {
                item.size = reader.GetInt64(ordinalopensize);
            }

            int ordinalParentId = reader.GetOrdinal("ParentId");
            if (!reader.IsDBNull(ordinalParentId))
            {
                item.ParentId = reader.GetGuid(ordinalParentId);
            }

            int ordinalimageStatus = reader.GetOrdinal("imageStatus");
            if (!reader.IsDBNull(ordinalimageStatus))
            {
                // A cast from int to an enum accepts any integer, including one with no named
                // member. A stored 99, for instance, becomes (ImageStatus)99 with no error, so bad
                // values pass through unchecked.
                item.imageStatus = (ImageStatus)reader.GetInt32(ordinalimageStatus);
            }

            int ordinalimageLastModified = reader.GetOrdinal("lastModified");
            if (!reader.IsDBNull(ordinalimageLastModified))
            {
                item.lastModified = reader.GetDateTime(ordinalimageLastModified);
            }

            // The column name app_list differs from the property appList. Renaming either side
            // means changing this pair of lines.
            int ordinalappList = reader.GetOrdinal("app_list");
            if (!reader.IsDBNull(ordinalappList))
            {
                item.appList = reader.GetString(ordinalappList);
            }

            // The storage_id column fills storage_id directly, even though the local variable says
            // storage domain.
            int ordinalstorageDomainId = reader.GetOrdinal("storage_id");
            if (!reader.IsDBNull(ordinalstorageDomainId))
            {
                item.storage_id = reader.GetGuid(ordinalstorageDomainId);
            }

            int ordinalVmSnapshotId = reader.GetOrdinal("vm_snapshot_id");
            if (!reader.IsDBNull(ordinalVmSnapshotId))
            {
                item.vm_snapshot_id = reader.GetGuid(ordinalVmSnapshotId);
            }

            int ordinalVolumeType = reader.GetOrdinal("volume_type");
            if (!reader.IsDBNull(ordinalVolumeType))
            {
                // Like imageStatus, volume_type, volume_format, disk_type, disk_interface and
                // propagate_errors are cast from Int32 without checking the range.
                item.volume_type = (VolumeType)reader.GetInt32(ordinalVolumeType);
            }

            int ordinalVolumeFormat = reader.GetOrdinal("volume_format");
            if (!reader.IsDBNull(ordinalVolumeFormat))
            {
                item.volume_format = (VolumeFormat)reader.GetInt32(ordinalVolumeFormat);
            }

            int ordinalDiskType = reader.GetOrdinal("disk_type");
            if (!reader.IsDBNull(ordinalDiskType))
            {
                item.disk_type = (DiskType)reader.GetInt32(ordinalDiskType);
            }

            int ordinalImageGroupId = reader.GetOrdinal("image_group_id");
            if (!reader.IsDBNull(ordinalImageGroupId))
            {
                item.image_group_id = reader.GetGuid(ordinalImageGroupId);
            }

            int ordinalstoragePoolId = reader.GetOrdinal("storage_pool_id");
            if (!reader.IsDBNull(ordinalstoragePoolId))
            {
                item.storage_pool_id = reader.GetGuid(ordinalstoragePoolId);
            }

            int ordinalstoragePath = reader.GetOrdinal("storage_path");
            if (!reader.IsDBNull(ordinalstoragePath))
            {
                item.storage_path = reader.GetString(ordinalstoragePath);
            }

            int ordinalDiskInterface = reader.GetOrdinal("disk_interface");
            if (!reader.IsDBNull(ordinalDiskInterface))
            {
                item.disk_interface = (DiskInterface)reader.GetInt32(ordinalDiskInterface);
            }

            int ordinalBoot = reader.GetOrdinal("boot");
            if (!reader.IsDBNull(ordinalBoot))
            {
                // boot and wipe_after_delete go through GetBoolean, so their columns must hold
                // boolean values.
                item.boot = reader.GetBoolean(ordinalBoot);
            }

            int ordinalWipeAfterDelete = reader.GetOrdinal("wipe_after_delete");
            if (!reader.IsDBNull(ordinalWipeAfterDelete))
            {
                item.wipe_after_delete = reader.GetBoolean(ordinalWipeAfterDelete);
            }

            int ordinalPropagateErrors = reader.GetOrdinal("propagate_errors");
            if (!reader.IsDBNull(ordinalPropagateErrors))
            {
                item.propagate_errors = (PropagateErrors)reader.GetInt32(ordinalPropagateErrors);
            }

            // The same DiskImage is returned whether one column or all of them held data. A row
            // that is entirely NULL yields an object with only its constructor defaults.
            return item;
        }

        #endregion
    }
}
