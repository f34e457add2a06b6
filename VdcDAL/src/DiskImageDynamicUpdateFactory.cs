using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a factory for DiskImageDynamicUpdateFactory.
    /// </summary>
    internal class DiskImageDynamicUpdateFactory : IUpdateFactory<DiskImageDynamic>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the update command for <see cref="DiskImageDynamic" /> using the given database.
        /// </summary>
        /// <param name="db">an instance of <see cref="Database" />.</param>
        /// <param name="diskImageDynamic">an instance of <see cref="DiskImageDynamic" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand" />.</returns>
        public DbCommand ConstructUpdateCommand(Database db, DiskImageDynamic diskImageDynamic)
        {
            // read_rate and write_rate are added only when they have a value, so the procedure
            // must supply defaults for them when they are missing.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Updatedisk_image_dynamic");

            // actual_size is sent as Int64 and image_id as Guid; both are always sent.
            db.AddInParameter(dbCommand, "actual_size", DbType.Int64, diskImageDynamic.actual_size);
            db.AddInParameter(dbCommand, "image_id", DbType.Guid, diskImageDynamic.image_id);
            // Leaving the parameter out differs from sending DBNull: the procedure's own default
            // is used instead of null.
            if (diskImageDynamic.read_rate != null)
            {
                db.AddInParameter(dbCommand, "read_rate", DbType.Int32, diskImageDynamic.read_rate.Value);
            }
            if (diskImageDynamic.write_rate != null)
            {
                db.AddInParameter(dbCommand, "write_rate", DbType.Int32, diskImageDynamic.write_rate.Value);
            }
            return dbCommand;
        }

        /// <summary>
        /// Maps a command parameter name to a business object property name.
        /// </summary>
        /// <param name="dbParameter">a command parameter name to map.</param>
        /// <returns>a business object property name.</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                // All four update parameters map to same-named properties.
                case "write_rate":
                    return "write_rate";
                case "read_rate":
                    return "read_rate";
                case "image_id":
                    return "image_id";
                case "actual_size":
                    return "actual_size";
            }
            // Any other name throws ArgumentException.
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
