using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Repository for hosts (VDS rows); reads return lists or one entity, writes go through insert
    /// and delete factories.
    /// </summary>
    public class VDSRepository : Repository<VDS>
    {
        private string databaseName;

        public VDSRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }


        /// <summary>
        /// Retrieves a List of VDS objects, based on the search criteria: SP_GETALL
        /// </summary>
        public List<VDS> GetAllFromVds()
        {
            ISelectionFactory<NullableIdentity> dalSelectionFactory = new GetAllFromVdsSelectionFactory();

            try
            {
                NullableIdentity nullIdentity = new NullableIdentity();
                return Find(dalSelectionFactory, new GetAllFromVdsFactory(), nullIdentity);
            }
            catch (SqlException ex)
            {
                // HandleSqlException always throws, so the empty list below is only a fallback if
                // that changes.
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<VDS>();
        }

        /// <summary>
        /// Provides a list of vdss that were filtered by a query you perform
        /// </summary>        
        /// <param name="query">Query to pass to SQL to get specific vds</param>
        public List<VDS> GetVdssBySql(string query)
        {
            // The query text is run as the command itself, so the caller decides the filter and
            // the result columns must match what GetAllFromVdsFactory reads.
            ISelectionFactory<string> dalSelectionFactory = new DbCommandFromSqlSelectionFactory();

            try
            {
                // Rows are mapped with the same factory as the full listing, so any query must
                // return the full vds column set.
                return Find(dalSelectionFactory, new GetAllFromVdsFactory(), query);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<VDS>();
        }


        /// <summary>
        /// Gets the vds by host_name
        /// </summary>
        public List<VDS> GetVdsByHostName(string hostName)
        {
            ISelectionFactory<string> dalSelectionFactory = new GetVdsByHostSelectionFactory();

            try
            {
                // Host name lookup returns a list because more than one host may share a name.
                return Find(dalSelectionFactory, new GetVdsByHostFactory(), hostName);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<VDS>();
        }

        /// <summary>
        /// Gets the vds by vds_Id
        /// </summary>
        public VDS GetVdsByVdsId(int vds_id)
        {
            ISelectionFactory<int> dalSelectionFactory = new GetVdsByVdsIdSelectionFactory();

            try
            {
                // Returns a single host; when the id is unknown the result depends on FindOne, not
                // on the default entity below.
                return FindOne(dalSelectionFactory, new GetVdsByVdsIdFactory(), vds_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new VDS();
        }

        /// <summary>
        /// Gets the vds by vds_type
        /// </summary>
        /// <param name="vds_type">the type of vds in the database.0 - VDS Desktop or 1 - VDS Server.  Value None (-1) of VDSType is invalid.</param>
        public List<VDS> GetVdsByType(int vds_type)
        {
            ISelectionFactory<int> dalSelectionFactory = new GetVdsByTypeSelectionFactory();

            try
            {
                // Per the parameter notes, 0 selects desktops and 1 servers; -1 is not a valid
                // filter.
                return Find(dalSelectionFactory, new GetVdsByTypeFactory(), vds_type);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<VDS>();
        }


        /// <summary>
        /// Gets the vds by ip.
        /// </summary>
        public List<VDS> GetVdsByIp(string ip)
        {
            ISelectionFactory<string> dalSelectionFactory = new GetVdsByIpSelectionFactory();

            try
            {
                return Find(dalSelectionFactory, new GetVdsByIpFactory(), ip);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<VDS>();
        }


        /// <summary>
        /// Gets the vds by unique_id.
        /// </summary>
        public List<VDS> GetVdsByUniqueId(string id)
        {
            ISelectionFactory<string> dalSelectionFactory = new GetVdsByUniqueIdSelectionFactory();

            try
            {
                return Find(dalSelectionFactory, new GetVdsByUniqueIdFactory(), id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<VDS>();
        }

        /// <summary>
        /// Gets the vds by vds_group_id where there are no vms in "vms_in_migration" status.
        /// </summary>
        public List<VDS> GetVdsWithoutMigratingVmsByVdsGroupId(int vds_group_id)
        {
            ISelectionFactory<int> dalSelectionFactory = new GetVdsWithoutMigratingVmsByVdsGroupIdSelectionFactory();

            try
            {
                // This identity is never used; the query takes only vds_group_id.
                NullableIdentity nullIdentity = new NullableIdentity();
                return Find(dalSelectionFactory, new GetVdsWithoutMigratingVmsByVdsGroupIdFactory(), vds_group_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<VDS>();
        }

        /// <summary>
        /// Gets the vds by name.
        /// </summary>
        public List<VDS> GetVdsByName(string hostName)
        {
            ISelectionFactory<string> dalSelectionFactory = new GetVdsByNameSelectionFactory();

            try
            {
                return Find(dalSelectionFactory, new GetVdsByNameFactory(), hostName);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<VDS>();
        }

        /// <summary>
        /// Inserts a new vds and persists it in the database.
        /// </summary>
        public void Add(VDS vDS)
        {
            VDSInsertFactory dalInsertFactory = new VDSInsertFactory();

            try
            {
                Add(dalInsertFactory, vDS);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalInsertFactory);
            }
        }

        /// <summary>
        /// Removes the vds from the database
        /// </summary>
        public void Remove(int vds_id)
        {
            IDeleteFactory<int> factory = new VDSDeleteFactory();

            try
            {
                Remove<int>(factory, vds_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        /// <summary>
        /// handle exception firedby hosts actions. known exceptions thrown by sp would be converted to a relevant exception
        /// know exceptions (fired as state at time of sp execution)
        ///     1: store procedure exit whith reason error. 
        ///     2: store procedure reported a concurrency violation and was not able to change (insert, update, delete)
        ///     </summary>
        /// <param name="ex">Exception to handle</param>
        /// <param name="mapper">A mapper for the repository (to map DB parameters to BE properties)</param>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // Only errors raised by the procedures with number 50000 are examined by state; all
            // other SQL errors become failure exceptions.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // State 1 expects "parameter:reason"; without a colon the second index
                        // throws before the validation exception is built.
                        string[] splittedMessage = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splittedMessage[0]), splittedMessage[1], ex);

                    case 2:
                        // State 2 means the procedure changed no row because of a concurrency
                        // conflict.
                        throw new ConcurrencyViolationException(ex.Message, ex);

                    default:

                        break;
                }
            }

            throw new RepositoryFailureException(ex);
        }

    }
}
