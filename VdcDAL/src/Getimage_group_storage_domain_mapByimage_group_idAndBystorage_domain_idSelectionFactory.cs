using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a selection factory for Getimage_group_storage_domain_mapByimage_group_idAndBystorage_domain_id identity.
    /// </summary>
    internal class Getimage_group_storage_domain_mapByimage_group_idAndBystorage_domain_idSelectionFactory : ISelectionFactory<image_group_storage_domain_map>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for Getimage_group_storage_domain_mapByimage_group_idAndBystorage_domain_id identity using the given database.
        /// </summary>
        /// <param name="db"> an instance of <see cref="Database" />.</param>
        /// <param name="image_group_storage_domain_map">a business object <see cref="image_group_storage_domain_map" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand"/> constructed using the values contained in image_group_storage_domain_map.</returns>
        public DbCommand ConstructSelectCommand(Database db, image_group_storage_domain_map image_group_storage_domain_map)
        {
            // The procedure name is abbreviated and differs from the class name, so renaming the
            // class must not change this string.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getimage_group_storage_domain_mapByimg_group_idAndstorage_domain");
            
            // Both ids are always sent, so the procedure receives a value for each even when a
            // field holds Guid.Empty.
            db.AddInParameter(dbCommand, "image_group_id", DbType.Guid, image_group_storage_domain_map.image_group_id);
            db.AddInParameter(dbCommand, "storage_domain_id", DbType.Guid, image_group_storage_domain_map.storage_domain_id);
            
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
                // Each parameter name maps to the same property name; a parameter added to the
                // command needs a matching case here or mapping throws.
                case "image_group_id":
                     return "image_group_id";
                case "storage_domain_id":
                     return "storage_domain_id";
            }
            // Any name not listed above is rejected with ArgumentException, carrying the unknown
            // name as the parameter name.
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
