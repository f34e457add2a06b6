/*
 * Builds the insert command for an image_vm_pool_map entity from its image_guid, vm_guid and
 * optional internal_drive_mapping. When the database reports a validation error, it maps those
 * three parameter names back to entity properties.
 */
namespace VdcDAL
{
    using System;
    using System.Globalization;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using VdcDAL.DbBroker.Generic;

    internal class image_vm_pool_mapInsertFactory : IInsertFactory<image_vm_pool_map>, IDbToBusinessEntityNameMapper
    {
#region Factory implementation
        #region IDbToBusinessEntityNameMapper Members

        public System.Data.Common.DbCommand ConstructInsertCommand(Database db, image_vm_pool_map image_vm_pool_map)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Insertimage_vm_pool_map");
            db.AddInParameter(command, "image_guid", DbType.Guid, image_vm_pool_map.image_guid);
            // internal_drive_mapping is left off the command when null instead of being sent as a
            // null value, while both GUIDs are always added.
            if (image_vm_pool_map.internal_drive_mapping != null)
                db.AddInParameter(command, "internal_drive_mapping", DbType.String, image_vm_pool_map.internal_drive_mapping);
            db.AddInParameter(command, "vm_guid", DbType.Guid, image_vm_pool_map.vm_guid);
            return command;
        }

        /// <summary>
        /// Empty: nothing is read back from the command after the insert.
        /// </summary>
        public void SetNewID(Database db, System.Data.Common.DbCommand command, image_vm_pool_map image_vm_pool_map)
        {
        }

        /// <summary>
        /// Names outside the three parameters above, null included, fall out of the switch into
        /// ArgumentException.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "image_guid": return "image_guid";
                case "internal_drive_mapping": return "internal_drive_mapping";
                case "vm_guid": return "vm_guid";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);;
        }

        #endregion
#endregion
    }
}
