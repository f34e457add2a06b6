/*
 * Gives typed access to the LUN-to-storage-server-connection map: listing all rows, fetching one
 * by LUN id and connection, and adding and removing rows. Each method hands a command factory and
 * a row factory to the inherited Find, FindOne, Add or Remove. Any SqlException goes to
 * HandleSqlException, with the command factory serving as the name mapper.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;

using VdcDAL;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    public class LUN_storage_server_connection_mapRepository : Repository<LUN_storage_server_connection_map>
    {
        private string databaseName;

        public LUN_storage_server_connection_mapRepository(string databaseName) : base(databaseName) { this.databaseName = databaseName; }

        public List<LUN_storage_server_connection_map> GetAllFromLUN_storage_server_connection_map() {
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromLUN_storage_server_connection_mapSelectionFactory();
            
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                return Find<NullableIdentity>(selectionFactory, new GetAllFromLUN_storage_server_connection_mapFactory(), nullableIdentity);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            // C# needs a return on every path and cannot see that HandleSqlException always
            // throws, so this list is not returned once a SqlException is caught.
            return new List<LUN_storage_server_connection_map>();
        }


        public LUN_storage_server_connection_map GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connection(string lUN_id, string storage_server_connection) {

			ISelectionFactory<GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity> selectionFactory = new GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionSelectionFactory();
			try
			{
				// The two keys travel together in one identity object, which the selection factory
				// reads when it builds the command.
				GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity getLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity = new GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity(lUN_id, storage_server_connection);
				return this.FindOne<GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity>(selectionFactory, new GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionFactory(), getLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity);
			}
			catch (SqlException ex)
			{
				this.HandleSqlException(ex, selectionFactory);
			}
			return new LUN_storage_server_connection_map();
		}
        public void Add(LUN_storage_server_connection_map lUN_storage_server_connection_map)
        {
            LUN_storage_server_connection_mapInsertFactory LUN_storage_server_connection_mapInsertFactory = new LUN_storage_server_connection_mapInsertFactory();

            try
            {
                // This two-argument call reaches the base Add with the insert factory, not this
                // method.
                this.Add(LUN_storage_server_connection_mapInsertFactory, lUN_storage_server_connection_map);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, LUN_storage_server_connection_mapInsertFactory);
            }
        }
      
		public void Remove(string lUN_id,string storage_server_connection) {
			IDeleteFactory<DeleteLUN_storage_server_connection_mapIdentity> deleteFactory = new LUN_storage_server_connection_mapDeleteFactory();
			try
			{
				DeleteLUN_storage_server_connection_mapIdentity deleteLUN_storage_server_connection_mapIdentity = new DeleteLUN_storage_server_connection_mapIdentity(lUN_id,storage_server_connection);
				this.Remove<DeleteLUN_storage_server_connection_mapIdentity>(deleteFactory, deleteLUN_storage_server_connection_mapIdentity);
			}
			catch (SqlException ex)
			{
				this.HandleSqlException(ex, deleteFactory);
			}

		}
        
       

        /// <summary>
        /// Rethrows a SqlException as a repository exception chosen by error number and state.
        /// Every path throws, so the return after the caller's catch does not run.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // State 1 expects the first error message in the form name:text, and
                        // "column:reason" splits into column and reason. The mapper turns column
                        // into a property name; if it does not know the name, its
                        // ArgumentException escapes instead.
                        string[] details = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(details[0]), details[1], ex);
                    case 2:
                        // State 2 becomes a concurrency violation that keeps the database message.
                        throw new ConcurrencyViolationException(ex.Message, ex);
                    default:
                        break;
                }
            }

            // Any other error number, or error 50000 with another state, ends as a general failure
            // that wraps the original exception.
            throw new RepositoryFailureException(ex);
        }
    }
}
