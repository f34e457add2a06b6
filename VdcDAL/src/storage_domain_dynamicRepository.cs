/*
 * Gives callers find, add, remove and save operations on storage_domain_dynamic records. Each
 * public method creates the matching selection, row, insert, delete or update factory and hands it
 * to the inherited Repository methods. Any SqlException goes, together with that factory acting as
 * the name mapper, to HandleSqlException. That method always rethrows it as a repository
 * exception: a property-level validation error, a concurrency violation or a general failure.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Common;


namespace VdcDAL
{
    /// <summary>
    /// Repository class for storage_domain_dynamic table/view
    /// </summary>
    /// 
    public class storage_domain_dynamicRepository : Repository<storage_domain_dynamic>
    {
        /// <summary>
        /// Keeps the database name that is also passed to the base Repository constructor.
        /// </summary>
        string databaseName = null;

        public storage_domain_dynamicRepository(string databaseName) : base(databaseName) 
        {
            this.databaseName = databaseName;
        }

        #region Find statements

        /// <summary>
        /// Executes search command for select method: 'GetAllFromstorage_domain_dynamic'.
        /// </summary>
        /// <returns>Collection of storage_domain_dynamic instances.</returns>
        public List<storage_domain_dynamic> GetAllFromstorage_domain_dynamic()
        {
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromstorage_domain_dynamicSelectionFactory();
            try
            {
            // The list query needs no key, so a new NullableIdentity is passed as the selection
            // argument.
            NullableIdentity nullableIdentity = new NullableIdentity();
            return Find(selectionFactory, new GetAllFromstorage_domain_dynamicFactory(), nullableIdentity);
            }
            catch (SqlException sqlException)
            {
            // HandleSqlException always throws, so this catch block never completes normally.
            HandleSqlException(sqlException, selectionFactory);
            }
            return new List<storage_domain_dynamic>();       
            
        }


        /// <summary>
        /// Executes search command for select method: 'Getstorage_domain_dynamicByid'.
        /// </summary>
        /// <param name="id"></parm> 
        /// <returns>storage_domain_dynamic instance.</returns>
        public storage_domain_dynamic Getstorage_domain_dynamicByid(Guid id)
        {
            ISelectionFactory<Guid> selectionFactory = new Getstorage_domain_dynamicByidSelectionFactory();
            try
            {
            // FindOne pairs the by-id selection factory with its row factory and the Guid key.
            return FindOne(selectionFactory, new Getstorage_domain_dynamicByidFactory(), 
                id);

            }
            catch (SqlException sqlException)
            {
            HandleSqlException(sqlException, selectionFactory);
            }
            return new storage_domain_dynamic();       
            
        }



        #endregion Find statements

        #region Add domain object

        /// <summary>
        /// Adds storage_domain_dynamic to the database.
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <param name="storage_domain_dynamic">The storage_domain_dynamic that will be added.</param>
        public void Add(storage_domain_dynamic storage_domain_dynamic)
        {
            storage_domain_dynamicInsertFactory storage_domain_dynamicInsertFactory = new storage_domain_dynamicInsertFactory();
            try
            {           
            // Calls the inherited Add overload that takes the insert factory; this public overload
            // adds only the SqlException translation.
            Add(storage_domain_dynamicInsertFactory, storage_domain_dynamic);

            }
            catch (SqlException sqlException)
            {
            HandleSqlException(sqlException, storage_domain_dynamicInsertFactory);
            }

        }
        #endregion Add domain object

        #region Remove domain object

        /// <summary>
        /// Remove the storage_domain_dynamic corresponding to this record from the database.
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <param name="id">The Primary key of the row that will be removed.</param>
        public void Remove(Guid id)
        {
            IDeleteFactory<Guid> storage_domain_dynamicDeleteFactory = new storage_domain_dynamicDeleteFactory();
            try
            {
            this.Remove(storage_domain_dynamicDeleteFactory, id);
            }
            catch (SqlException sqlException)
            {
            HandleSqlException(sqlException, storage_domain_dynamicDeleteFactory);
            }

        }
        #endregion Remove domain object

        #region Update domain object

        /// <summary>
        /// Updates storage_domain_dynamic in the database.
        /// </summary>
        /// <remarks>
        /// </remarks>
        /// <param name="storage_domain_dynamic">The storage_domain_dynamic that will be updated.</param>
        public void Save(storage_domain_dynamic storage_domain_dynamic)
        {
            storage_domain_dynamicUpdateFactory storage_domain_dynamicUpdateFactory = new storage_domain_dynamicUpdateFactory();
            try
            {           
            // Calls the inherited Save overload that takes the update factory.
            Save(storage_domain_dynamicUpdateFactory, storage_domain_dynamic);

            }
            catch (SqlException sqlException)
            {
            HandleSqlException(sqlException, storage_domain_dynamicUpdateFactory);
            }

        }
        #endregion Update domain object


        #region Exceptions handling

        /// <summary>
        /// Translates a SqlException into a repository exception and never returns, because every
        /// path ends in a throw. The given mapper turns a database parameter name into an entity
        /// property name.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // 50000 is the number SQL Server gives errors raised with custom message text. The
            // error's State then picks which exception is thrown.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // Expects the first error's message in the form name:text. For example,
                        // "name:must be unique" splits into "name", which is given to the mapper,
                        // and "must be unique", which is passed on. Text after a second colon is
                        // dropped.
                        String[] indexes = ex.Errors[0].Message.Split(new char[] { ':' });                        
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(indexes[0]), indexes[1], ex);                        
                    case 2:
                        // State 2 is reported as a concurrency violation that carries the full SQL
                        // message.
                        throw new ConcurrencyViolationException(ex.Message, ex);

                    default: break;
                }
            }
            // Reached for any other error number or state, and wraps the original exception.
            throw new RepositoryFailureException(ex);

        }


        #endregion Exceptions handling
    }
}
