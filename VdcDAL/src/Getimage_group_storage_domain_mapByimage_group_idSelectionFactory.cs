using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a selection factory for Getimage_group_storage_domain_mapByimage_group_id identity.
    /// </summary>
    internal class Getimage_group_storage_domain_mapByimage_group_idSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for Getimage_group_storage_domain_mapByimage_group_id identity using the given database.
        /// </summary>
        /// <param name="db"> an instance of <see cref="Database" />.</param>
        /// <param name="image_group_id">a business object <see cref="Guid" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand"/> constructed using the values contained in image_group_id.</returns>
        public DbCommand ConstructSelectCommand(Database db, Guid image_group_id)
        {
            // Looks up mappings by image group only; the storage domain is not constrained.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getimage_group_storage_domain_mapByimage_group_id");
            
            // The Guid is passed as it is, so Guid.Empty is sent to the procedure like any other
            // id.
            db.AddInParameter(dbCommand, "image_group_id", DbType.Guid, image_group_id);
            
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
                // Only the one parameter added above is mappable; the case string must match the
                // AddInParameter name exactly.
                case "image_group_id":
                     return "image_group_id";
            }
            // Unknown parameter names raise ArgumentException rather than returning null.
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
