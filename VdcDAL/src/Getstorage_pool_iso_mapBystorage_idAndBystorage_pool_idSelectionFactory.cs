using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a selection factory for Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_id identity.
    /// </summary>
    internal class Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idSelectionFactory : ISelectionFactory<Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_id identity using the given database.
        /// </summary>
        /// <param name="db"> an instance of <see cref="Database" />.</param>
        /// <param name="getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity">a business object <see cref="Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand"/> constructed using the values contained in getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity.</returns>
        public DbCommand ConstructSelectCommand(Database db, Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity)
        {
            // Both ids must be given; the lookup is by the storage id and storage pool id pair.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_id");
            
            // Storage_id and Storage_pool_id are sent as Guid parameters, so the identity's
            // properties must hold Guid values.
            db.AddInParameter(dbCommand, "storage_id", DbType.Guid, getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity.Storage_id);
            db.AddInParameter(dbCommand, "storage_pool_id", DbType.Guid, getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity.Storage_pool_id);
            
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
                // Maps both command parameters to same-named properties; a new parameter needs a
                // new case.
                case "storage_id":
                     return "storage_id";
                case "storage_pool_id":
                     return "storage_pool_id";
            }
            // Any other name is rejected with ArgumentException.
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
