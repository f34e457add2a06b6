/*
 * Exposes network reads and writes on top of the Repository<network> base. Each method pairs a
 * stored procedure factory with a row factory or write factory and passes them to a base-class
 * call. Every public method catches only SqlException and hands it to HandleSqlException, together
 * with the factory it built, and HandleSqlException throws on every path. The factory is created
 * before the try block so that it is still in scope in the catch. There its parameter name mapping
 * turns the parameter named in a validation error into a property name. Other exception types pass
 * through unchanged.
 */
using System;
using System.Collections.Generic;
using VdcDAL;
using System.Data.SqlClient;

namespace VdcDAL
{
    /// <summary>
    /// Network repository. Every SqlException is turned into a repository exception through
    /// HandleSqlException.
    /// </summary>
    public class networkRepository : Repository<network>
    {
        private string databaseName;
        
        public networkRepository(string databaseName) : base(databaseName) 
        {
            this.databaseName = databaseName;
        }

        public List<network> GetAllFromnetwork()
        {
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromnetworkSelectionFactory();
            try
            {
                NullableIdentity id = new NullableIdentity();
                return Find(selectionFactory, new GetAllFromnetworkFactory(), id);
            }
            catch (SqlException ex)
            {
                // The factory is passed as the name mapper. Each selection, insert, delete and
                // update factory here is accepted where IDbToBusinessEntityNameMapper is expected.
                HandleSqlException(ex, selectionFactory);
            }
            // This line is not reached after a SqlException, because HandleSqlException throws on
            // every path. Any other exception propagates from Find, so this empty list is never
            // actually returned.
            return new List<network>();
        }

        public network GetnetworkByName(string networkName)
        {
            ISelectionFactory<string> selectionFactory = new GetnetworkBynameSelectionFactory();
            try
            {
                // The lookup by name uses the row factory named for lookup by id, so both methods
                // map rows the same way.
                return FindOne(selectionFactory, new GetnetworkByidFactory(), networkName);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            // Reached only if HandleSqlException returns, which it never does.
            return new network();
        }

        public network GetnetworkByid(Guid id)
        {
            ISelectionFactory<Guid> selectionFactory = new GetnetworkByidSelectionFactory();
            try
            {
                return FindOne(selectionFactory, new GetnetworkByidFactory(), id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new network();
        }

        public void Add(network network)
        {
            networkInsertFactory insertFactory = new networkInsertFactory();
            try
            {
                // This call has two arguments, so it binds to the base Add overload rather than
                // calling this one-argument method again. Remove and Save below follow the same
                // pattern.
                Add(insertFactory, network);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, insertFactory);
            }
        }

        public void Remove(Guid id)
        {
            IDeleteFactory<Guid> deleteFactory = new networkDeleteFactory();
            try
            {
                Remove(deleteFactory, id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, deleteFactory);
            }
        }

        public void Save(network network)
        {
            networkUpdateFactory updateFactory = new networkUpdateFactory();
            try
            {
                Save(updateFactory, network);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, updateFactory);
            }
        }

        /// <summary>
        /// Cluster ids are ints, but storage pool ids below are Guids.
        /// </summary>
        public List<network> GetAllNetworkByClusterId(int iD)
        {
            ISelectionFactory<int> selectionFactory = new GetAllNetworkByClusterIdSelectionFactory();
            try
            {
                return Find(selectionFactory, new GetAllNetworkByClusterIdFactory(), 
                  iD);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new List<network>();
        }

        public List<network> GetAllNetworkByStoragePoolId(Guid iD)
        {
            ISelectionFactory<Guid> selectionFactory =
            new GetAllNetworkByStoragePoolIdSelectionFactory();
            try
            {
                return Find(selectionFactory, new GetAllNetworkByStoragePoolIdFactory(), iD);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new List<network>();
        }

        /// <summary>
        /// Same translation as in the role repository. State 1 needs a "parameter:text" message,
        /// state 2 is a concurrency violation, and anything else is a failure.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // For a message "p:bad value", errorParts is ["p", "bad value"]. The first
                        // part goes through the mapper, so it must be a name that the factory's
                        // switch accepts, or the mapper's ArgumentException is thrown in place of
                        // the validation exception.
                        string[] errorParts = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(errorParts[0]), errorParts[1], ex);
                    case 2:
                        // The whole message is passed on here. Only state 1 splits it.
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            // Reached for any error number other than 50000, and for 50000 with a state other than
            // 1 or 2.
            throw new RepositoryFailureException(ex);
        }
    }
}
