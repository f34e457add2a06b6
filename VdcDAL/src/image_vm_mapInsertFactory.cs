/*
 * Builds the insert command for an image-to-VM mapping row and maps the insert parameter names
 * back to properties when a stored procedure reports an error.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Factories

    // Insert
    internal class image_vm_mapInsertFactory : IInsertFactory<image_vm_map>, IDbToBusinessEntityNameMapper
    {
        #region IInsertFactory<image_vm_map> Members
        public DbCommand ConstructInsertCommand(Database db, image_vm_map image_vm_map)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Insertimage_vm_map");
            // active is nullable, and without a value the parameter is left off the command.
            // image_id and vm_id are always sent.
            if(image_vm_map.active.HasValue)
                db.AddInParameter(cmd, "active", DbType.Boolean, image_vm_map.active);
            db.AddInParameter(cmd, "image_id", DbType.Guid, image_vm_map.image_id);
            db.AddInParameter(cmd, "vm_id", DbType.Guid, image_vm_map.vm_id);
            return cmd;
        }
        #endregion
        #region IInsertFactory<image_vm_map> Members
        /// <summary>
        /// Left empty: both key values come from the caller, so nothing generated needs copying
        /// back after the insert.
        /// </summary>
        public void SetNewID(Database db,DbCommand command, image_vm_map image_vm_map)
        {
            
        }
        #endregion
        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// Names map to themselves; any other name throws ArgumentException carrying that name.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "active":
                    return "active";
                case "image_id":
                    return "image_id";
                case "vm_id":
                    return "vm_id";
                default:
                    throw new System.ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
    #endregion
}
