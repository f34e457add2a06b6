/*
 * Repository for network_cluster records built on the generic Repository base. Each public method
 * creates the factory for its operation, runs the matching base Find, Add, Remove or Save call,
 * and passes any SqlException to HandleSqlException. That helper always throws, turning SQL Server
 * errors raised by the procedures into repository exceptions. The factory handed to it also serves
 * as the mapper from a reported parameter name to a property name.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    public class network_clusterRepository : Repository<network_cluster>
    {
        string databaseName;

        public network_clusterRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        #region get
        public List<network_cluster> GetAllFromnetwork_clusterByClusterId(int clusterId)
        {
             // The selection factory turns clusterId into the select command, and
             // GetAllFromnetwork_clusterFactory builds each returned row.
             ISelectionFactory<int> selectionFactory = new GetAllFromnetwork_clusterByClusterIdSelectionFactory();

            try
            {
                return  Find(
                        selectionFactory,
                       new GetAllFromnetwork_clusterFactory(),
                       clusterId
                    );     
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            // HandleSqlException throws on every path, so this return is never reached at run
            // time. It satisfies the compiler's rule that every path return a value.
            return new List<network_cluster> { };
        }
        public List<network_cluster> GetAllFromnetwork_clusterByNetworkIdByNetworkId(Guid id)
        {
             ISelectionFactory<Guid> selectionFactory = new GetAllFromnetwork_clusterByNetworkIdSelectionFactory();

            try
            {
                return  Find(
                        selectionFactory,
                       new GetAllFromnetwork_clusterFactory(),
                       id
                    );     
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new List<network_cluster> { };
        }

        public List<network_cluster> GetAllFromnetwork_cluster()
        {
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromnetwork_clusterSelectionFactory();

            try
            {
                NullableIdentity identity = new NullableIdentity();
                return Find(
                        selectionFactory,
                       new GetAllFromnetwork_clusterFactory(),
                       identity
                    );
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new List<network_cluster> { };
        }
        #endregion
        #region Add
        public void Add(network_cluster network_cluster)
        {
            network_clusterInsertFactory insertFactory = new network_clusterInsertFactory();

            try
            {
                Add(insertFactory, network_cluster);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, insertFactory);
            }
        }
        #endregion

        #region Remove
        public void Remove(int cluster_id, Guid network_id)
        {
            IDeleteFactory<Deletenetwork_clusterIdentity> deleteFactory =
                new network_clusterDeleteFactory();

            try
            {
                // The two key parts are combined into one identity object, which the delete
                // factory turns into the procedure's parameters.
                Deletenetwork_clusterIdentity deletenetwork_clusterIdentity =
                new Deletenetwork_clusterIdentity(cluster_id, network_id);

                Remove(deleteFactory, deletenetwork_clusterIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, deleteFactory);
            }
        }
        #endregion

        #region Save
        public void Save(network_cluster network_cluster)
        {
            network_clusterUpdateFactory updateFactory =
                new network_clusterUpdateFactory();
            try
            {
                Save(updateFactory, network_cluster);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, updateFactory);
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Never returns normally. SQL Server uses error number 50000 for RAISERROR with a message
        /// text. For that number, state 1 raises a validation exception and state 2 a concurrency
        /// exception. Every other number or state becomes RepositoryFailureException.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    // The first error message is split on ':' into a parameter name and a message.
                    // For example, "name:too long" sends "name" to the mapper and uses "too long"
                    // as the message. Text after a second colon is dropped. A message without a
                    // colon makes parsedMessage[1] throw IndexOutOfRangeException, and an unknown
                    // name makes the mapper throw ArgumentException.
                    case 1: string[] parsedMessage = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(parsedMessage[0]),
                            parsedMessage[1], ex);

                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }

            throw new RepositoryFailureException(ex);
        }
        #endregion
    }
}
