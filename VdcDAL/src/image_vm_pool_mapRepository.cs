/*
 * Reads and writes image_vm_pool_map rows through the generic Repository base, pairing each call
 * with its stored-procedure factory. Lookups return all rows, one row by image guid, or a list by
 * vm guid; Add, Save and Remove change rows. Every public method catches SqlException and passes
 * it to HandleSqlException, with its factory acting as the parameter-name mapper.
 * HandleSqlException turns the error into a repository exception.
 */
using System;
using System.Collections.Generic;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    public class image_vm_pool_mapRepository : Repository<image_vm_pool_map>
    {
        private String databaseName;

        public image_vm_pool_mapRepository(String databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        public List<image_vm_pool_map> GetAllFromimage_vm_pool_map()
        {
            ISelectionFactory<NullableIdentity> factory = new GetAllFromimage_vm_pool_mapSelectionFactory();
            try
            {
                // The all-rows query takes no key, so an empty NullableIdentity is passed as the
                // identity that Find expects.
                NullableIdentity identity = new NullableIdentity();
                return Find<NullableIdentity>(factory, new GetAllFromimage_vm_pool_mapFactory(), identity);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<image_vm_pool_map>();
        }

        public image_vm_pool_map Getimage_vm_pool_mapByimage_guid(Guid image_guid)
        {
            ISelectionFactory<Guid> factory = new Getimage_vm_pool_mapByimage_guidSelectionFactory();
            try
            {
                // Returns a single mapping through FindOne, while the vm_guid lookup below returns
                // a list.
                return FindOne<Guid>(factory, new Getimage_vm_pool_mapByimage_guidFactory(), image_guid);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new image_vm_pool_map();
        }

        public List<image_vm_pool_map> Getimage_vm_pool_mapByvm_guid(Guid vm_guid)
        {
            ISelectionFactory<Guid> factory = new Getimage_vm_pool_mapByvm_guidSelectionFactory();
            try
            {
                return Find<Guid>(factory, new Getimage_vm_pool_mapByvm_guidFactory(), vm_guid);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<image_vm_pool_map>();
        }

        public void Add(image_vm_pool_map image_vm_pool_map)
        {
            image_vm_pool_mapInsertFactory factory = new image_vm_pool_mapInsertFactory();
            try
            {
                // This calls the inherited Add(factory, entity) overload, not this method again,
                // because the argument count differs.
                Add(factory, image_vm_pool_map);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        /// <summary>
        /// Deletes by image_guid alone through image_vm_pool_mapDeleteFactory.
        /// </summary>
        public void Remove(Guid image_guid)
        {
            IDeleteFactory<Guid> factory = new image_vm_pool_mapDeleteFactory();
            try
            {
                Remove<Guid>(factory, image_guid);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        public void Save(image_vm_pool_map image_vm_pool_map)
        {
            image_vm_pool_mapUpdateFactory factory = new image_vm_pool_mapUpdateFactory();
            try
            {
                Save(factory, image_vm_pool_map);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        /// <summary>
        /// Always throws. Number 50000 is what SQL Server reports for a RAISERROR with an ad-hoc
        /// message. For that number, State 1 becomes a validation error and State 2 a concurrency
        /// violation; anything else becomes RepositoryFailureException.
        /// </summary>
        private void HandleSqlException(System.Data.SqlClient.SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // The first error's message is split on ':'. For "name:is required",
                        // validationData[0] is "name", which the mapper turns into a property
                        // name, and validationData[1] is "is required". Text after a second colon
                        // is dropped.
                        String[] validationData = ex.Errors[0].Message.Split(new char[] { ':' });
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(validationData[0]), validationData[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }
}
