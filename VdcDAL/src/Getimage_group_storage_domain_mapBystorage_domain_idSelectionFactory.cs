using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a selection factory for Getimage_group_storage_domain_mapBystorage_domain_id identity.
    /// </summary>
    internal class Getimage_group_storage_domain_mapBystorage_domain_idSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for Getimage_group_storage_domain_mapBystorage_domain_id identity using the given database.
        /// </summary>
        /// <param name="db"> an instance of <see cref="Database" />.</param>
        /// <param name="storage_domain_id">a business object <see cref="Guid" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand"/> constructed using the values contained in storage_domain_id.</returns>
        public DbCommand ConstructSelectCommand(Database db, Guid storage_domain_id)
        {
            // Selects every image group mapping for one storage domain.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getimage_group_storage_domain_mapBystorage_domain_id");
            
            // The parameter name must match the stored procedure's parameter and the case label
            // below.
            db.AddInParameter(dbCommand, "storage_domain_id", DbType.Guid, storage_domain_id);
            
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
                // The mapper and the command must stay in step: a renamed parameter needs both
                // places changed.
                case "storage_domain_id":
                     return "storage_domain_id";
            }
            // Names that are not listed fall through to an ArgumentException.
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
