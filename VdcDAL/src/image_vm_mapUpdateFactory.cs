/*
 * Builds the Updateimage_vm_map command from an image_vm_map. image_id and vm_id are always sent
 * as Guids, while active is sent only when the nullable bool holds a value. The mapper returns the
 * same name for these three parameters and throws ArgumentException for any other.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
namespace VdcDAL
{
    internal class image_vm_mapUpdateFactory : IUpdateFactory<image_vm_map>
    {
        public image_vm_mapUpdateFactory()
        {
        }
        public DbCommand ConstructUpdateCommand(Database db, image_vm_map image_vm_map)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Updateimage_vm_map");
            // When active is null, the parameter is left off entirely instead of being sent as DB
            // null.
            if (image_vm_map.active.HasValue)
            {
                db.AddInParameter(command, "active", DbType.Boolean, image_vm_map.active);
            }
            db.AddInParameter(command, "image_id", DbType.Guid, image_vm_map.image_id);
            db.AddInParameter(command, "vm_id", DbType.Guid, image_vm_map.vm_id);
            return command;
        }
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
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
