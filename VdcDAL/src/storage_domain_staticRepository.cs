/*
 * Repository for storage_domain_static entities. It offers lookups by id, by name, by storage
 * pool, by storage type and by pool plus type, together with add, save and two kinds of removal.
 * Each method pairs a selection or change factory with the matching Repository base call. On
 * SqlException it hands that factory to HandleSqlException as the mapper from database parameter
 * names to entity properties. HandleSqlException always throws, so the new entity or empty list
 * returned after each catch only satisfies the compiler.
 */
namespace VdcDAL
{
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Xml.Serialization;

using VdcDAL.DbBroker.Generic;

    public class storage_domain_staticRepository : Repository<storage_domain_static>
    {
        private string databaseName = null;

        public storage_domain_staticRepository(string databaseName) : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        public List<storage_domain_static> GetAllFromstorage_domain_static()
        {
            ISelectionFactory<NullableIdentity> factory = new GetAllFromstorage_domain_staticSelectionFactory();
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                return base.Find(factory, new GetAllFromstorage_domain_staticFactory(), nullableIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new List<storage_domain_static>(); 
        }
        /// <summary>
        /// The GUID itself is the identity, and Getstorage_domain_staticByidFactory builds the
        /// returned entity from the row FindOne reads.
        /// </summary>
        public storage_domain_static Getstorage_domain_staticByid(Guid id)
        {
            ISelectionFactory<Guid> factory = new Getstorage_domain_staticByidSelectionFactory();
            try
            {
                return base.FindOne(factory, new Getstorage_domain_staticByidFactory(), id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new storage_domain_static(); 
        }
        public storage_domain_static Getstorage_domain_staticByName(string name)
        {
            ISelectionFactory<string> factory = new Getstorage_domain_staticByNameSelectionFactory();
            try
            {
                return base.FindOne(factory, new Getstorage_domain_staticByNameFactory(), name);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new storage_domain_static(); 
        }
        public List<storage_domain_static> Getstorage_domain_staticBystorage_pool_id(Guid storage_pool_id)
        {
            ISelectionFactory<Guid> factory = new Getstorage_domain_staticBystorage_pool_idSelectionFactory();
            try
            {
                return base.Find(factory, new Getstorage_domain_staticBystorage_pool_idFactory(), storage_pool_id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new List<storage_domain_static>(); 
        }
        /// <summary>
        /// storage_pool_type is passed unchanged as the int identity of the storage-type selection.
        /// </summary>
        public List<storage_domain_static> Getstorage_domain_staticBystorage_type(int storage_pool_type)
        {
            ISelectionFactory<int> factory = new Getstorage_domain_staticBystorage_typeSelectionFactory();
            try
            {
                return base.Find(factory, new Getstorage_domain_staticBystorage_typeFactory(), storage_pool_type);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new List<storage_domain_static>(); 
        }

        /// <summary>
        /// The parameter order is pool GUID first, then type, matching the identity constructor.
        /// Swapping them would not compile, since the types differ.
        /// </summary>
        public List<storage_domain_static> Getstorage_domain_staticBystorage_type_and_storage_pool_id(Guid storage_pool_id, int storage_type)
        {
            ISelectionFactory<Getstorage_domain_staticBystorage_type_and_storage_pool_idIdentity> factory = new Getstorage_domain_staticBystorage_type_and_storage_pool_idSelectionFactory();
            try
            {
                Getstorage_domain_staticBystorage_type_and_storage_pool_idIdentity getstorage_domain_staticBystorage_type_and_storage_pool_idIdentity = new Getstorage_domain_staticBystorage_type_and_storage_pool_idIdentity(storage_pool_id, storage_type);
                return base.Find(factory, new Getstorage_domain_staticBystorage_type_and_storage_pool_idFactory(), getstorage_domain_staticBystorage_type_and_storage_pool_idIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new List<storage_domain_static>(); 
        }
        public void Add(storage_domain_static storage_domain_static)
        {
            storage_domain_staticInsertFactory factory = new storage_domain_staticInsertFactory();
            try
            {
                base.Add(factory, storage_domain_static);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }
        /// <summary>
        /// Remove and ForceRemove share the base Remove call and a GUID key. They differ only in
        /// the delete factory: storage_domain_staticDeleteFactory here,
        /// ForceDeleteStorageDomainFactory below.
        /// </summary>
        public void Remove(Guid id)
        {
            IDeleteFactory<Guid> factory = new storage_domain_staticDeleteFactory();
            try
            {
                base.Remove(factory, id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }

        /// <summary>
        /// Validation errors from this delete are mapped through ForceDeleteStorageDomainFactory.
        /// Its parameter names, not those of the regular delete factory, therefore decide the
        /// reported property.
        /// </summary>
        public void ForceRemove(Guid storage_domain_id)
        {
            IDeleteFactory<Guid> factory = new ForceDeleteStorageDomainFactory();
            try
            {
                base.Remove(factory, storage_domain_id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }

        /// <summary>
        /// Save runs the update factory's command for the whole entity, and errors follow the same
        /// State mapping as every other method here.
        /// </summary>
        public void Save(storage_domain_static storage_domain_static)
        {
            storage_domain_staticUpdateFactory factory = new storage_domain_staticUpdateFactory();
            try
            {
                base.Save(factory, storage_domain_static);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }
        /// <summary>
        /// Example: an error with Number 50000, State 1 and message "name:already used" yields a
        /// validation error for the property the factory maps "name" to, with the text "already
        /// used". State 2 yields ConcurrencyViolationException, and every other combination yields
        /// RepositoryFailureException. Only Errors[0] is read, and only its first two ':'-separated
        /// pieces are used.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        string[] tokens = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(tokens[0]), tokens[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }
}
