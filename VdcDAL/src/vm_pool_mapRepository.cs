using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace VdcDAL
{
    /// <summary>
    /// Repository of vm_pool_map type objects
    /// </summary>
    public class vm_pool_mapRepository : Repository<vm_pool_map>
    {
        /// <summary>
        /// Kept alongside the copy passed to the base constructor.
        /// </summary>
        private string databaseName;
        /// <summary>
        /// The ctor of the type vm_pool_mapRepository
        /// </summary>
        /// <param name="databaseName">The name of the database to use</param>
        public vm_pool_mapRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        /// <summary>
        /// GetVm_pool_mapByvm_guid method with parameters
        /// </summary>
        /// <param name="vm_guid">The vm_guid to use</param>
        public vm_pool_map GetVm_pool_mapByvm_guid(System.Guid vm_guid)
        {
            // The factory is created outside the try so the catch block can pass it to
            // HandleSqlException for mapping parameter names.
            ISelectionFactory<System.Guid> selectionFactory = new GetVm_pool_mapByvm_guidSelectionFactory();
            try
            {
                return FindOne(selectionFactory, new GetVm_pool_mapByvm_guidFactory(), vm_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            // HandleSqlException always throws, so control never reaches this return; it exists
            // only to satisfy the compiler.
            return new vm_pool_map(); // unreachable, for compilation purpose only
        }

        /// <summary>
        /// GetVm_pool_mapByvm_pool_id method with parameters
        /// </summary>
        /// <param name="vm_pool_id">The vm_pool_id to use</param>
        public List<vm_pool_map> GetVm_pool_mapByvm_pool_id(int vm_pool_id)
        {
            ISelectionFactory<int> selectionFactory = new GetVm_pool_mapByvm_pool_idSelectionFactory();
            try
            {
                // Find returns every mapping row for the pool.
                return Find(selectionFactory, new GetVm_pool_mapByvm_pool_idFactory(), vm_pool_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            // Never reached, because HandleSqlException always throws; present only so every path
            // returns a value.
            return new List<vm_pool_map>(); // unreachable, for compilation purpose only
        }

        /// <summary>
        /// Insert a vm_pool_map object
        /// </summary>
        /// <param name="vm_pool_map">The vm_pool_map to insert</param>
        public void Add(vm_pool_map vm_pool_map)
        {
            // Created before the try so the same instance can map validation errors in the catch.
            vm_pool_mapInsertFactory insertFactory = new vm_pool_mapInsertFactory();
            try
            {
                Add(insertFactory, vm_pool_map);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, insertFactory);
            }
        }

        /// <summary>
        ///  Remove a vm_pool_map with the specified identity criteria
        /// </summary>
        /// <param name="vm_guid">The vm_guid to use</param>
        public void Remove(System.Guid vm_guid)
        {
            // Created before the try so the same instance can map validation errors in the catch.
            IDeleteFactory<System.Guid> deleteFactory = new vm_pool_mapDeleteFactory();
            try
            {
                Remove(deleteFactory, vm_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, deleteFactory);
            }
        }

        /// <summary>
        /// Handles sql exceptions.
        /// If an application exception exists - rethrow it, otherwise if it is a failure, throw it as a repository failure exception. 
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // 50000 is the SQL Server error number given to messages raised without a specific
            // error number; State then chooses which exception to throw.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // State 1 expects a message shaped "parameter:text"; a message without a
                        // colon makes messages[1] throw IndexOutOfRangeException instead.
                        string[] messages = ex.Errors[0].Message.Split(':');
                        // The parameter name before the colon is turned into a business property
                        // name; an unknown name makes the mapper throw ArgumentException.
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(messages[0]), messages[1], ex);
                    case 2:
                        // State 2 reports a concurrency conflict and keeps the server message.
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }

            // Every other error number or state, including 50000 with an unlisted state, ends
            // here, so this method never returns normally.
            throw new RepositoryFailureException(ex);
        }
    }
}
