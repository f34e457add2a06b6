/*
 * Builds the dbo.Insertdisk_image_dynamic command from a DiskImageDynamic and maps parameter names
 * reported by the database back to property names. actual_size and image_id are always sent.
 * read_rate and write_rate are nullable and are sent only when they hold a value. SetNewID does
 * nothing, because image_id is supplied by the caller.
 */
namespace VdcDAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using VdcDAL.DbBroker.Generic;

    internal class DiskImageDynamicInsertFactory : IInsertFactory<DiskImageDynamic>
    {
        #region IInsertFactory<DiskImageDynamic> Members

        public DbCommand ConstructInsertCommand(Database db, DiskImageDynamic diskImageDynamic)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Insertdisk_image_dynamic");

            // actual_size goes out as Int64, the same width that
            // GetAllFromdisk_image_dynamicFactory reads back with GetInt64.
            db.AddInParameter(cmd, "actual_size", DbType.Int64, diskImageDynamic.actual_size);
            db.AddInParameter(cmd, "image_id", DbType.Guid, diskImageDynamic.image_id);
            // When a rate is null, its parameter is omitted instead of being sent as DBNull, so
            // the procedure receives no argument for it.
            if (diskImageDynamic.read_rate != null)
                db.AddInParameter(cmd, "read_rate", DbType.Int32, diskImageDynamic.read_rate.Value);
            if (diskImageDynamic.write_rate != null)
                db.AddInParameter(cmd, "write_rate", DbType.Int32, diskImageDynamic.write_rate.Value);


            return cmd;
        }

        public void SetNewID(Database db, DbCommand command, DiskImageDynamic diskImageDynamic)
        {
            // no Ids -  nothing to do
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "image_id":
                    return "image_id";
                case "read_rate":
                    return "read_rate";
                case "write_rate":
                    return "write_rate";
                case "actual_size":
                    return "actual_size";
                // Only the four parameters listed above map. Any other name throws
                // ArgumentException naming dbParameter.
                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName),
                        dbParameter);
            }
        }


        #endregion
    }
}
