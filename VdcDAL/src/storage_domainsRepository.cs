/*
 * Reads storage_domains rows through the generic Repository base. Rows can be fetched by
 * caller-supplied SQL text, all at once, one domain by id or by id and pool, or as lists by
 * storage pool, image group or storage domain id. Each method builds the matching selection
 * factory and passes it with a row factory to Find or FindOne. On SqlException it gives that
 * factory to HandleSqlException as the parameter-name mapper.
 */
using System;
using System.Collections.Generic;


using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	public class storage_domainsRepository : Repository<storage_domains>
	{
        private String databaseName;

        public storage_domainsRepository(String databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;    
        }

		public List<storage_domains> Getstorage_DomainsBySql(String query)
		{
			// The query string itself is the identity handed to DbCommandFromSqlSelectionFactory.
			// Rows are read with the same row factory as GetAllFromstorage_domains.
			ISelectionFactory<String> factory = new DbCommandFromSqlSelectionFactory();
			try
			{
				return Find<String>(factory, new GetAllFromstorage_domainsFactory(), query);
			}
            catch (System.Data.SqlClient.SqlException ex)
			{
                HandleSqlException(ex, factory);
			}
			return new List<storage_domains>();
		}

		public List<storage_domains> GetAllFromstorage_domains()
		{
			ISelectionFactory<NullableIdentity> factory = new GetAllFromstorage_domainsSelectionFactory();
			try
			{
				NullableIdentity identity = new NullableIdentity();
				return Find<NullableIdentity>(factory, new GetAllFromstorage_domainsFactory(), identity);
			}
            catch (System.Data.SqlClient.SqlException ex)
			{
                HandleSqlException(ex, factory);
			}
			return new List<storage_domains>();
		}

		public storage_domains Getstorage_domains_By_id(Guid id)
		{
			ISelectionFactory<Guid> factory = new Getstorage_domains_By_idSelectionFactory();
			try
			{
				return FindOne<Guid>(factory, new Getstorage_domains_By_idFactory(), id);
			}
            catch (System.Data.SqlClient.SqlException ex)
			{
                HandleSqlException(ex, factory);
			}
			return new storage_domains();
		}

		public storage_domains Getstorage_domains_By_id_and_storage_pool_id(Guid id, Guid? storage_pool_id)
		{
			ISelectionFactory<Getstorage_domains_By_id_and_storage_pool_idIdentity> factory = new Getstorage_domains_By_id_and_storage_pool_idSelectionFactory();
			try
			{
				// id and the nullable storage_pool_id are bundled into one identity, and rows are
				// read with the by-id row factory.
				return FindOne<Getstorage_domains_By_id_and_storage_pool_idIdentity>(factory, new Getstorage_domains_By_idFactory(), new Getstorage_domains_By_id_and_storage_pool_idIdentity(id, storage_pool_id));
			}
            catch (System.Data.SqlClient.SqlException ex)
			{
                HandleSqlException(ex, factory);
			}
			return new storage_domains();
		}

		public List<storage_domains> Getstorage_domains_By_storagePoolId(Guid storage_pool_id)
		{
			ISelectionFactory<Guid> factory = new Getstorage_domains_By_storagePoolIdSelectionFactory();
			try
			{
				// Returns a list, unlike the by-id lookups, which use FindOne.
				return Find<Guid>(factory, new Getstorage_domains_By_storagePoolIdFactory(), storage_pool_id);
			}
            catch (System.Data.SqlClient.SqlException ex)
			{
                HandleSqlException(ex, factory);
			}
			return new List<storage_domains>();
		}

		public List<storage_domains> Getstorage_domains_By_imageGroupId(Guid image_group_id)
		{
			ISelectionFactory<Guid> factory = new Getstorage_domains_By_imageGroupIdSelectionFactory();
			try
			{
				return Find<Guid>(factory, new Getstorage_domains_By_imageGroupIdFactory(), image_group_id);
			}
            catch (System.Data.SqlClient.SqlException ex)
			{
                HandleSqlException(ex, factory);
			}
			return new List<storage_domains>();
		}

		/// <summary>
		/// Uses its own list selection and row factories, separate from the single-row by-id lookup
		/// above.
		/// </summary>
		public List<storage_domains> GetStorageDomainsList_By_StorageDomainId(Guid storage_domain_id)
		{
			ISelectionFactory<Guid> factory = new Getstorage_domains_List_By_storageDomainIdSelectionFactory();
			try
			{
				return Find<Guid>(factory, new Getstorage_domains_List_By_storageDomainIdFactory(), storage_domain_id);
			}
            catch (System.Data.SqlClient.SqlException ex)
			{
                HandleSqlException(ex, factory);
			}
			return new List<storage_domains>();
		}

        /// <summary>
        /// Always throws. For error number 50000, the one SQL Server reports for RAISERROR with an
        /// ad-hoc message, State 1 becomes RepositoryValidationException and State 2 becomes
        /// ConcurrencyViolationException. Everything else is wrapped in RepositoryFailureException.
        /// </summary>
        private void HandleSqlException(System.Data.SqlClient.SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // Splitting "id:already exists" on ':' gives the parameter "id", which the
                        // mapper turns into a property name, and the message "already exists".
                        String[] validationData = ex.Errors[0].Message.Split(new char[] {':'});
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(validationData[0]), validationData[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }
}
