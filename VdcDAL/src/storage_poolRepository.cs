/*
 * Offers storage_pool reads and writes over the base Repository: listing all pools, running a
 * caller-supplied SQL query, fetching one pool by id or name, listing pools by type or storage
 * domain, and adding, saving or removing a pool. Each method pairs a command factory with a row
 * factory and passes both to the inherited Find, FindOne, Add, Save or Remove. Any SqlException
 * goes to HandleSqlException, which always throws, with the command factory as the name mapper.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;

using VdcDAL;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    public class storage_poolRepository : Repository<storage_pool>
    {
        private string databaseName;

        public storage_poolRepository(string databaseName) : base(databaseName) { this.databaseName = databaseName; }

        public List<storage_pool> GetAllFromstorage_pool() {
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromstorage_poolSelectionFactory();
            
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                return Find<NullableIdentity>(selectionFactory, new GetAllFromstorage_poolFactory(), nullableIdentity);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            // C# needs a return on every path and cannot see that the handler always throws, so
            // this list is not returned once a SqlException is caught.
            return new List<storage_pool>();
        }


        public List<storage_pool> Getstorage_poolsBySql(string query)
        {
            ISelectionFactory<string> selectionFactory = new DbCommandFromSqlSelectionFactory();
            try
            {
                // The query text itself is the selection argument, and rows are built by the same
                // factory as the list-all query, so the query must return the columns that factory
                // reads.
                return base.Find<string>(selectionFactory, new GetAllFromstorage_poolFactory(), query);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            return new List<storage_pool>();
        }


		public storage_pool Getstorage_poolByid(Guid id) {

			ISelectionFactory<Guid> selectionFactory = new Getstorage_poolByidSelectionFactory();
			try
			{
				return this.FindOne<Guid>(selectionFactory, new Getstorage_poolByidFactory(), id);
			}
			catch (SqlException ex)
			{
				this.HandleSqlException(ex, selectionFactory);
			}
			return new storage_pool();
		}
    

		public storage_pool Getstorage_poolByName(string name) {

			ISelectionFactory<string> selectionFactory = new Getstorage_poolByNameSelectionFactory();
			try
			{
				return this.FindOne<string>(selectionFactory, new Getstorage_poolByNameFactory(), name);
			}
			catch (SqlException ex)
			{
				this.HandleSqlException(ex, selectionFactory);
			}
			return new storage_pool();
		}
    
        public List<storage_pool> Getstorage_poolsByType(int storage_pool_type) {
            ISelectionFactory<int> selectionFactory = new Getstorage_poolsByTypeSelectionFactory();
            try
            {

                // The integer type code is passed as is, and Getstorage_poolsByTypeFactory casts
                // the stored type back to StorageType for each row.
                return this.Find<int>(selectionFactory, new Getstorage_poolsByTypeFactory(), storage_pool_type);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            return new List<storage_pool>();
        }

		public List<storage_pool> Getstorage_poolsByStorageDomainId(Guid storage_domain_id) {

			ISelectionFactory<Guid> selectionFactory = new Getstorage_poolsByStorageDomainIdSelectionFactory();
			try
			{
				// Getstorage_poolsByStorageDomainIdFactory inherits its row mapping from
				// Getstorage_poolsByTypeFactory.
				return this.Find<Guid>(selectionFactory, new Getstorage_poolsByStorageDomainIdFactory(), storage_domain_id);
			}
			catch (SqlException ex)
			{
				this.HandleSqlException(ex, selectionFactory);
			}
			return new List<storage_pool>();
		}

        public void Remove(System.Guid id) {   
            IDeleteFactory<Guid> deleteFactory = new storage_poolDeleteFactory();
            
            try
            {
                this.Remove<Guid>(deleteFactory, id);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, deleteFactory);
            }
        }  
      
        public void Add(storage_pool storage_pool)
        {
            storage_poolInsertFactory storage_poolInsertFactory = new storage_poolInsertFactory();

            try
            {
                this.Add(storage_poolInsertFactory, storage_pool);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, storage_poolInsertFactory);
            }
        }

        public void Save(storage_pool storage_pool)
        {
            storage_poolUpdateFactory storage_poolUpdateFactory = new storage_poolUpdateFactory();

            try
            {
                // Save is the base-class update path, driven by storage_poolUpdateFactory; the
                // insert and update factories also serve as name mappers when an error is raised.
                this.Save(storage_poolUpdateFactory, storage_pool);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, storage_poolUpdateFactory);
            }
        }
       

        /// <summary>
        /// Turns a SqlException into a repository exception. Error 50000 with state 1 becomes a
        /// validation error, and with state 2 a concurrency violation. Everything else becomes a
        /// general failure, and every path throws.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // State 1 expects the first error message in the form name:text, so
                        // "column:reason" gives column in details[0], which is mapped to a
                        // property name, and reason in details[1]. An unknown name makes the
                        // mapper throw ArgumentException instead.
                        string[] details = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(details[0]), details[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                    default:
                        break;
                }
            }

            throw new RepositoryFailureException(ex);
        }
    }
}
