/*
 * Gives the storage_server_connections table a typed repository API over the base Repository, with
 * lookups by id, storage type, connection, iqn, volume group, storage pool and a six-field key,
 * plus Add, Remove and Save. Each method pairs a factory that builds the stored procedure command
 * with one that reads rows into entities. The command factory is kept in a local so a caught
 * SqlException can be handed with it to HandleSqlException. That handler throws on every path, so
 * each empty result after a catch only satisfies the compiler.
 */
using System.Collections.Generic;
using VdcDAL.DbBroker;

namespace VdcDAL
{
    public class storage_server_connectionsRepository : Repository<storage_server_connections>
    {
        private string databaseName;
        public storage_server_connectionsRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }
        public System.Collections.Generic.List<storage_server_connections> GetAllFromstorage_server_connections()
        {
            ISelectionFactory<NullableIdentity> selectionFactory =
                    new GetAllFromstorage_server_connectionsSelectionFactory();

            try
            {
                // The generic Find needs an identity argument even though the full-table query
                // takes no key, so an empty NullableIdentity is passed.
                NullableIdentity identity = new NullableIdentity();

                return Find<NullableIdentity>(selectionFactory,
                        new GetAllFromstorage_server_connectionsFactory(),
                        identity);


            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<storage_server_connections>();
        }
        /// <summary>
        /// The id here is a string, not a Guid, so the lookup by id and Remove use factories typed
        /// on string.
        /// </summary>
        public storage_server_connections Getstorage_server_connectionsByid(string id)
        {
            ISelectionFactory<string> selectionFactory =
                    new Getstorage_server_connectionsByidSelectionFactory();

            try
            {
                return FindOne<string>(selectionFactory,
                        new Getstorage_server_connectionsByidFactory(),
                        id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new storage_server_connections();
        }
        /// <summary>
        /// storage_type is passed as a plain Int32. The row factory casts the column back to the
        /// StorageType enum when reading.
        /// </summary>
        public List<storage_server_connections> Getstorage_server_connectionsByStorageType(System.Int32 storage_type)
        {
            ISelectionFactory<System.Int32> selectionFactory =
                    new Getstorage_server_connectionsByStorageTypeSelectionFactory();

            try
            {
                return Find<System.Int32>(selectionFactory,
                        new Getstorage_server_connectionsByStorageTypeFactory(),
                        storage_type);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<storage_server_connections>();
        }
        public List<storage_server_connections> Getstorage_server_connectionsByConnection(string connection)
        {
            ISelectionFactory<string> selectionFactory =
                    new Getstorage_server_connectionsByConnectionSelectionFactory();

            try
            {
                return Find<string>(selectionFactory,
                        new Getstorage_server_connectionsByConnectionFactory(),
                        connection);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<storage_server_connections>();
        }
        /// <summary>
        /// Uses FindOne, so one entity comes back for an iqn. The connection and volume group
        /// lookups use Find and return lists.
        /// </summary>
        public storage_server_connections Getstorage_server_connectionsByIqn(string iqn)
        {
            ISelectionFactory<string> selectionFactory =
                    new Getstorage_server_connectionsByIqnSelectionFactory();

            try
            {
                return FindOne<string>(selectionFactory,
                        new Getstorage_server_connectionsByIqnFactory(),
                        iqn);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new storage_server_connections();
        }

        public List<storage_server_connections> Getstorage_server_connectionsByVolumeGroupId(
            string volume_group_id)
        {
            ISelectionFactory<string> selectionFactory =
                    new Getstorage_server_connectionsByVolumeGroupIdSelectionFactory();

            try
            {
                return Find<string>(selectionFactory,
                        new Getstorage_server_connectionsByVolumeGroupIdFactory(),
                        volume_group_id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<storage_server_connections>();
        }

        public List<storage_server_connections> Getstorage_server_connectionsByStoragePoolId(System.Guid storage_pool_id)
        {
            ISelectionFactory<System.Guid> selectionFactory =
                    new Getstorage_server_connectionsByStoragePoolIdSelectionFactory();

            try
            {
                return Find<System.Guid>(selectionFactory,
                        new Getstorage_server_connectionsByStoragePoolIdFactory(),
                        storage_pool_id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<storage_server_connections>();
        }

        /// <summary>
        /// Takes the same Guid key as Getstorage_server_connectionsByStoragePoolId but uses its own
        /// selection and row factories.
        /// </summary>
        public List<storage_server_connections> GetNFSstorage_server_connectionsByStoragePoolId(System.Guid storage_pool_id)
        {
            ISelectionFactory<System.Guid> selectionFactory =
                    new GetNFSstorage_server_connectionsByStoragePoolIdSelectionFactory();

            try
            {
                return Find<System.Guid>(selectionFactory,
                        new GetNFSstorage_server_connectionsByStoragePoolIdFactory(),
                        storage_pool_id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<storage_server_connections>();
        }
        public List<storage_server_connections> Getstorage_server_connectionsByKey(string connection,
                                        string iqn,
                                        string password,
                                        string port,
                                        string portal,
                                        string username)
        {
            ISelectionFactory<Getstorage_server_connectionsByKeyIdentity> selectionFactory =
                    new Getstorage_server_connectionsByKeySelectionFactory();

            try
            {
                // All six key values, including the password, are packed into one identity object
                // because Find takes a single identity argument. They are passed positionally as
                // connection, iqn, password, port, portal, username. All six are strings, so the
                // compiler would not catch a reordering.
                Getstorage_server_connectionsByKeyIdentity identity = new Getstorage_server_connectionsByKeyIdentity(
                    connection,
                    iqn,
                    password,
                    port,
                    portal,
                    username);


                return Find<Getstorage_server_connectionsByKeyIdentity>(selectionFactory,
                        new Getstorage_server_connectionsByKeyFactory(),
                        identity);


            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            // Never returned, since HandleSqlException always throws; the return is needed only
            // because the compiler cannot see that.
            return new System.Collections.Generic.List<storage_server_connections>();
        }
        public void Add(storage_server_connections storage_server_connections)
        {
            storage_server_connectionsInsertFactory factory = new storage_server_connectionsInsertFactory();
            try
            {
                Add(factory,
                    storage_server_connections);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                // The insert factory serves as the mapper, so validation errors from the insert
                // procedure are named through its parameter list.
                HandleSqlException(sqlEx, factory);
            }
        }
        public void Remove(string id)
        {
            IDeleteFactory<string> deleteFactory =
                        new storage_server_connectionsDeleteFactory();
            try
            {
                Remove<System.String>(deleteFactory,
                            id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                // The delete factory is passed as the mapper, so it must also implement
                // IDbToBusinessEntityNameMapper for this call to compile.
                HandleSqlException(sqlEx, deleteFactory);
            }
        }
        public void Save(storage_server_connections storage_server_connections)
        {
            storage_server_connectionsUpdateFactory factory = new storage_server_connectionsUpdateFactory();

            try
            {
                Save(factory, storage_server_connections);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, factory);
            }
        }
        /// <summary>
        /// Turns a SqlException into a repository exception. SQL Server uses error number 50000 for
        /// RAISERROR with a message string. Within that number, state 1 is a validation message of
        /// the form parameter:text and state 2 a concurrency conflict.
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
                            // Example: "port:invalid value" splits into "port", which the mapper
                            // turns into an entity property name, and "invalid value", which
                            // becomes the validation text. Without a colon in the message there is
                            // no second element to read.
                            splittedException = ex.Errors[0].Message.Split(':');
                            throw new RepositoryValidationException(
                                    mapper.MapDbParameterToBusinessEntityProperty(
                                            splittedException[0]),
                                            splittedException[1],
                                            ex);
                        }
                    case 2:
                        {
                            // A concurrency conflict carries the full SQL message; there is no
                            // splitting and no mapper call.
                            throw new ConcurrencyViolationException(ex.Message,
                                                ex);
                        }
                }
            }
            // Every SqlException not matched above ends here, including number 50000 with a state
            // other than 1 or 2.
            throw new RepositoryFailureException(ex);
        }
    }
}
