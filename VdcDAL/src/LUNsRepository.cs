/*
 * Gives the LUNs table a typed repository API. Each query pairs a selection factory, which builds
 * the stored procedure command, with a domain object factory, which turns rows into LUNs, and
 * hands both to the base Repository's Find or FindOne. Add, Remove and Save work the same way with
 * insert, delete and update factories. Every SqlException goes to HandleSqlException along with
 * the factory in use, which also acts as the name mapper for validation errors.
 */
using System.Collections.Generic;
using VdcDAL.DbBroker;

namespace VdcDAL
{
    public class LUNsRepository : Repository<LUNs>
    {
        private string databaseName;
        public LUNsRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }
        public System.Collections.Generic.List<LUNs> GetAllFromLUNs()
        {
            ISelectionFactory<NullableIdentity> selectionFactory =
                    new GetAllFromLUNsSelectionFactory();

            try
            {
                // The generic Find needs an identity argument even though this query has no key,
                // so an empty NullableIdentity is passed.
                NullableIdentity identity = new NullableIdentity();

                return Find<NullableIdentity>(selectionFactory,
                        new GetAllFromLUNsFactory(),
                        identity);


            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            // HandleSqlException throws on every path, so this empty list is never returned. The
            // line exists only because the compiler cannot see that the call always throws.
            return new List<LUNs>();
        }
        public LUNs GetLUNByLUNId(string lUN_id)
        {
            ISelectionFactory<string> selectionFactory =
                    new GetLUNByLUNIdSelectionFactory();

            try
            {
                // FindOne yields a single LUNs for the string id. The selection factory is kept in
                // a local so the catch block can pass it on as the mapper.
                return FindOne<string>(selectionFactory,
                        new GetLUNByLUNIdFactory(),
                        lUN_id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new LUNs();
        }
        public List<LUNs> GetLUNsBystorage_server_connection(string storage_server_connection)
        {
            ISelectionFactory<string> selectionFactory =
                    new GetLUNsBystorage_server_connectionSelectionFactory();

            try
            {
                return Find<string>(selectionFactory,
                        new GetLUNsBystorage_server_connectionFactory(),
                        storage_server_connection);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<LUNs>();
        }
        public List<LUNs> GetLUNsByVolumeGroupId(string volume_group_id)
        {
            ISelectionFactory<string> selectionFactory =
                    new GetLUNsByVolumeGroupIdSelectionFactory();

            try
            {
                return Find<string>(selectionFactory,
                        new GetLUNsByVolumeGroupIdFactory(),
                        volume_group_id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<LUNs>();
        }

        public void Add(LUNs lUNs)
        {
            LUNsInsertFactory factory = new LUNsInsertFactory();
            try
            {
                // The insert factory is the mapper here, so a validation error is named through
                // the insert factory's parameter names rather than a selection factory's.
                Add(factory,
                    lUNs);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, factory);
            }
        }
        public void Remove(string lUN_id)
        {
            IDeleteFactory<string> deleteFactory =
                        new LUNsDeleteFactory();
            try
            {
                Remove<System.String>(deleteFactory,
                            lUN_id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, deleteFactory);
            }
        }
        public void Save(LUNs lUNs)
        {
            LUNsUpdateFactory factory = new LUNsUpdateFactory();

            try
            {
                Save(factory, lUNs);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, factory);
            }
        }
        /// <summary>
        /// Turns a SqlException into a repository exception. SQL Server reports RAISERROR with a
        /// message string as error number 50000. Within that number, state 1 means a validation
        /// message of the form parameter:text and state 2 means a concurrency conflict. Any other
        /// number or state becomes a RepositoryFailureException.
        /// </summary>
        private void HandleSqlException(System.Data.SqlClient.SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // Validation..
            if (ex.Number == 50000)
            {
                string[] splittedException;
                switch (ex.State)
                {
                    case 1:
                        {
                            // Example: the message "name:is required" splits into "name", which
                            // the mapper turns into an entity property name, and "is required",
                            // which becomes the validation text. The message must contain a colon
                            // for index 1 to exist.
                            splittedException = ex.Errors[0].Message.Split(':');
                            throw new RepositoryValidationException(
                                    mapper.MapDbParameterToBusinessEntityProperty(
                                            splittedException[0]),
                                            splittedException[1],
                                            ex);
                        }
                    case 2:
                        {
                            throw new ConcurrencyViolationException(ex.Message,
                                                ex);
                        }
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }
}
