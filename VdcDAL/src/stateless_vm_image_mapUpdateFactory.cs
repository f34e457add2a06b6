/*
 * Builds the update command for a stateless_vm_image_map row from the entity's image_guid,
 * internal_drive_mapping and vm_guid, and translates the procedure's parameter names back to
 * property names, where every name maps to itself.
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
    /// UpdateFactory
    /// </summary>
    internal class stateless_vm_image_mapUpdateFactory : IUpdateFactory<stateless_vm_image_map>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructUpdateCommand(Database db, stateless_vm_image_map stateless_vm_image_map)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Updatestateless_vm_image_map");

            db.AddInParameter(command, "image_guid", DbType.Guid, stateless_vm_image_map.image_guid);

            // When internal_drive_mapping is null, the parameter is left out of the command
            // entirely rather than sent as a database null.
            if (stateless_vm_image_map.internal_drive_mapping != null)
            {
                db.AddInParameter(command, "internal_drive_mapping", DbType.String, stateless_vm_image_map.internal_drive_mapping);
            }

            db.AddInParameter(command, "vm_guid", DbType.Guid, stateless_vm_image_map.vm_guid);

            return command;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "image_guid":
                    return "image_guid";

                case "internal_drive_mapping":
                    return "internal_drive_mapping";

                case "vm_guid":
                    return "vm_guid";

                // An unlisted name throws ArgumentException. Inside a repository's
                // HandleSqlException, that exception replaces the validation exception being
                // built.
                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
