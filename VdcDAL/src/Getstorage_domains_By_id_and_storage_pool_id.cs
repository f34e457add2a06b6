/*
 * Looks up a storage domain by its id and, optionally, a storage pool id. The identity class
 * carries both keys; the selection factory turns them into a
 * dbo.Getstorage_domains_By_id_and_by_storage_pool_id command and maps both parameter names back
 * to themselves for error handling.
 */
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    #region Selection Factory

    internal class Getstorage_domains_By_id_and_storage_pool_idSelectionFactory : ISelectionFactory<Getstorage_domains_By_id_and_storage_pool_idIdentity>, IDbToBusinessEntityNameMapper
    {
        public Getstorage_domains_By_id_and_storage_pool_idSelectionFactory()
        {
        }

        public DbCommand ConstructSelectCommand(Database db, Getstorage_domains_By_id_and_storage_pool_idIdentity identity)
        {

            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getstorage_domains_By_id_and_by_storage_pool_id");

            db.AddInParameter(dbCommand, "id", System.Data.DbType.Guid, identity.StorageDomainId);

            // When Storage_pool_id is null the parameter is left off the command instead of being
            // sent as a database null, so the procedure falls back to its own default for it, and
            // the call fails if it has none.
            if (identity.Storage_pool_id.HasValue)
	        {
                db.AddInParameter(dbCommand, "storage_pool_id", System.Data.DbType.Guid, identity.Storage_pool_id.Value);
	        }
            return dbCommand;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {

            switch (dbParameter)
            {

                case "id": return "id";

                case "storage_pool_id": return "storage_pool_id";

                default: throw new ArgumentException(String.Format(System.Globalization.CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

    /// <summary>
    /// Storage_pool_id is nullable; its HasValue decides whether the command includes that
    /// parameter.
    /// </summary>
    internal class Getstorage_domains_By_id_and_storage_pool_idIdentity
    {
        public Getstorage_domains_By_id_and_storage_pool_idIdentity(Guid storageDomainId, Guid? storage_pool_id)
        {
            this.Storage_pool_id = storage_pool_id;
            this.StorageDomainId = storageDomainId;
        }

        public Guid? Storage_pool_id { get; set; }

        public Guid StorageDomainId { get; set; }
    }

    #endregion
}
