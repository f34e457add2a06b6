using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// This generated class provides a concrete delete command factory, for the
    /// 'DiskImageDynamicDeleteFactory', to be used by the 'disk_image_dynamic'
    /// Repository. Please use it in order to create a delete command
    /// for use in the DiskImageDynamic Repository.
    /// </summary>
    internal class DiskImageDynamicDeleteFactory : IDeleteFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DiskImageDynamicDeleteFactory"/> class.
        /// </summary>
        public DiskImageDynamicDeleteFactory()
        {
        }
        /// <summary>
        /// Constructs the delete command for 'disk_image_dynamic' BusinessEntity.
        /// </summary>
        /// <param name="db">The Database object on which to construct the command.</param>
        /// <param name="image_id">The image_id of the disk_image_dynamic BusinessEntity for which to construct the command.</param>
        /// <returns>A DbCommand instance that represents the delete command for
        /// a disk_image_dynamic BusinessEntity</returns>
        public DbCommand ConstructDeleteCommand(Database db, System.Guid image_id)
        {
            // The delete is keyed only by image_id.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Deletedisk_image_dynamic");
            // Guid.Empty is sent as a real value, not NULL, so it simply matches no row rather
            // than being rejected here.
            db.AddInParameter(dbCommand, "image_id", DbType.Guid, image_id);
            return dbCommand;
        }
        /// <summary>
        /// Maps parameters in stored procedures to business entity property names.
        /// </summary>
        /// <param name="dbParameter">Database parameter name</param>
        /// <returns>Business entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // image_id is the only parameter this command can report in a validation error.
            switch (dbParameter)
            {
                case "image_id":
                    return "image_id";
                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
