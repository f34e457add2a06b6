using System;
using System.Collections.Generic;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Transactions;

namespace VdcDAL
{
    /// <summary>
    /// Represents the dynamically generated DAL repository class for storage_pool_iso_map entity.
    /// </summary>
    public class storage_pool_iso_mapRepository : Repository<storage_pool_iso_map>
    {
        #region private members

        /// <summary>
        /// Holds the database name in the connections configurations
        /// </summary>
        private string databaseName;

        #endregion


        #region ctor

        /// <summary>
        /// Constructs a new storage_pool_iso_map repository.
        /// </summary>
        /// <param name="databaseName">Database name.</param>
        public storage_pool_iso_mapRepository(string databaseName)
            : base(databaseName)
        {
            // This copy of the name is kept in addition to the one passed to the base constructor.
            this.databaseName = databaseName;
        }

        #endregion


        #region Find Methods

        /// <summary>
        /// Gets all items from the underlying datastore.
        /// </summary>
        /// <returns>
        /// A list containing all items in the underlying datastore.
        /// </returns>
        public List<storage_pool_iso_map> GetAllFromstorage_pool_iso_map()
        {
            // The factory is created before the try block so that the catch block can pass it to
            // HandleSqlException as the name mapper.
            ISelectionFactory<NullableIdentity> selectFactory = new GetAllFromstorage_pool_iso_mapSelectionFactory();
            try
            {
                // An empty identity stands in for "no filter", because Find requires an identity
                // argument.
                NullableIdentity nullableIdentity = new NullableIdentity();

                return this.Find<NullableIdentity>(
                    selectFactory,
                    new GetAllFromstorage_pool_iso_mapFactory(),
                    nullableIdentity);
            }
            catch (SqlException exception)
            {
                // HandleSqlException always throws, so control never reaches the return after the
                // catch block.
                this.HandleSqlException(exception, selectFactory);
            }

            //Unreachable code: Included to silence C# compiler
            return new List<storage_pool_iso_map>();
        }

        #region storage_pool_iso_map

        /// <summary>
        /// Gets storage_pool_iso_map by storage_id and by storage_pool_id
        /// </summary>
        public storage_pool_iso_map Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_id(System.Guid storage_id, System.Guid storage_pool_id)
        {
            // Created outside the try block so the catch block can use it for error mapping.
            ISelectionFactory<Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity> selectFactory = new Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idSelectionFactory();
            try
            {
                Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity = new Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity(storage_id, storage_pool_id);

                // Returns a single mapping keyed by both storage_id and storage_pool_id.
                return this.FindOne<Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity>(
                    selectFactory,
                    new Getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idFactory(),
                    getstorage_pool_iso_mapBystorage_idAndBystorage_pool_idIdentity);


            }
            catch (SqlException exception)
            {
                // Always throws; a SqlException never reaches the caller unwrapped.
                this.HandleSqlException(exception, selectFactory);
            }

            //Unreachable code: Included to silence C# compiler
            return new storage_pool_iso_map();
        }

        /// <summary>
        /// Gets storage_pool_iso_map by storage_id
        /// </summary>
        public List<storage_pool_iso_map> Getstorage_pool_iso_mapsBystorage_id(System.Guid storage_id)
        {
            // Created outside the try block for use in error mapping.
            ISelectionFactory<System.Guid> selectFactory = new Getstorage_pool_iso_mapsBystorage_idSelectionFactory();
            try
            {
                // Returns every mapping for one storage_id. When there are no matches, the result
                // is whatever Find returns for no rows.
                return this.Find<System.Guid>(
                    selectFactory,
                    new Getstorage_pool_iso_mapsBystorage_idFactory(),
                    storage_id);

            }
            catch (SqlException exception)
            {
                // Always throws.
                this.HandleSqlException(exception, selectFactory);
            }

            //Unreachable code: Included to silence C# compiler
            return new List<storage_pool_iso_map>();
        }

        /// <summary>
        /// Gets storage_pool_iso_map by storage_id and by storage_pool_id
        /// </summary>
        public List<storage_pool_iso_map> Getstorage_pool_iso_mapsByBystorage_pool_id(System.Guid storage_id, System.Guid storage_pool_id)
        {
            // Created outside the try block for use in error mapping.
            ISelectionFactory<Getstorage_pool_iso_mapsByBystorage_pool_idIdentity> selectFactory = new Getstorage_pool_iso_mapsByBystorage_pool_idSelectionFactory();
            try
            {
                // Both ids are packed into one identity object, because Find takes a single
                // identity argument.
                Getstorage_pool_iso_mapsByBystorage_pool_idIdentity getstorage_pool_iso_mapsByBystorage_pool_idIdentity = new Getstorage_pool_iso_mapsByBystorage_pool_idIdentity(storage_id, storage_pool_id);

                return this.Find<Getstorage_pool_iso_mapsByBystorage_pool_idIdentity>(
                    selectFactory,
                    new Getstorage_pool_iso_mapsByBystorage_pool_idFactory(),
                    getstorage_pool_iso_mapsByBystorage_pool_idIdentity);


            }
            catch (SqlException exception)
            {
                // Always throws.
                this.HandleSqlException(exception, selectFactory);
            }

            //Unreachable code: Included to silence C# compiler
            return new List<storage_pool_iso_map>();
        }


        #endregion
        #endregion


        #region Add Methods
        /// <summary>
        /// Adds the storage_pool_iso_map object to the underlying datastore. 
        /// <para>
        /// This method uses Enterprise Library 3.1 Data Access Block (Nov. 2006).
        /// </para>
        /// </summary>
        /// <param name="storage_pool_iso_map">The object to be added.</param>
        public void Add(storage_pool_iso_map storage_pool_iso_map)
        {
            // The insert factory also serves as the name mapper when an error occurs.
            storage_pool_iso_mapInsertFactory insertFactory = new storage_pool_iso_mapInsertFactory();
            try
            {
                this.Add(insertFactory, storage_pool_iso_map);
            }
            catch (SqlException exception)
            {
                // Always throws, so a failed insert surfaces as a repository exception.
                this.HandleSqlException(exception, insertFactory);
            }
        }

        #endregion

        #region Remove Methods
        /// <summary>
        /// Removes the storage_pool_iso_map object from the underlying datastore. 
        /// <para>
        /// This method uses Enterprise Library 3.1 Data Access Block (Nov. 2006).
        /// </para>
        /// </summary>
        /// <param name="storage_id">The storage id of the mapping to be removed.</param>
        /// <param name="storage_pool_id">The storage pool id of the mapping to be removed.</param>
        public void Remove(System.Guid storage_id, System.Guid storage_pool_id)
        {
            // Created outside the try block for use in error mapping.
            IDeleteFactory<Deletestorage_pool_iso_mapIdentity> deleteFactory = new storage_pool_iso_mapDeleteFactory();
            try
            {
                // A mapping is identified only by the pair of storage_id and storage_pool_id.
                Deletestorage_pool_iso_mapIdentity deletestorage_pool_iso_mapIdentity = new Deletestorage_pool_iso_mapIdentity(storage_id, storage_pool_id);
                this.Remove<Deletestorage_pool_iso_mapIdentity>(deleteFactory, deletestorage_pool_iso_mapIdentity);
            }
            catch (SqlException exception)
            {
                // Always throws.
                this.HandleSqlException(exception, deleteFactory);
            }
        }

        #endregion

        #region Save Methods
        /// <summary>
        /// Saves the storage_pool_iso_map object to the underlying datastore. 
        /// </summary>
        /// <param name="storage_pool_iso_map">The object to be saved.</param>
        public void Save(storage_pool_iso_map storage_pool_iso_map)
        {
            // Save uses the same factory as Add. That factory also builds the update command.
            storage_pool_iso_mapInsertFactory insertFactory = new storage_pool_iso_mapInsertFactory();
            try
            {
                this.Save(insertFactory, storage_pool_iso_map);
            }
            catch (SqlException exception)
            {
                // Always throws.
                this.HandleSqlException(exception, insertFactory);
            }
        }
        #endregion


        #region Helper Methods

        /// <summary>
        /// Turns a SqlException into a repository exception, so every path through this method
        /// throws. Error number 50000 is the number SQL Server gives to user-defined RAISERROR
        /// messages without their own number, and State selects the kind of error.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // State 1 expects the first error message to look like
                        // "parameter:message". Text with no ':' leaves errorParams with one
                        // element, and errorParams[1] then throws IndexOutOfRangeException.
                        string[] errorParams = ex.Errors[0].Message.Split(':');
                        // The parameter name goes through the mapper, so a name the mapper does
                        // not know raises ArgumentException instead of a validation exception.
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(errorParams[0]), errorParams[1], ex);
                    case 2:
                        // State 2 reports a concurrency conflict.
                        throw new ConcurrencyViolationException(ex.Message, ex);
                    default:
                        // Any other state becomes a general repository failure.
                        throw new RepositoryFailureException(ex);
                }
            }
            else
            {
                // Errors with any other number are wrapped as failures with no further
                // classification.
                throw new RepositoryFailureException(ex);
            }
        }
        #endregion
    }
}
