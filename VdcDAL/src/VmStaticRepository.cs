using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace VdcDAL
{
    /// <summary>
    /// Repository that handles <see cref="VmStatic"/> domain objects.
    /// </summary>
    public class VmStaticRepository : Repository<VmStatic>
    {
        private string databaseName;
        /// <summary>
        /// Initializes a new instance of the class.        
        /// </summary>
        /// <param name="databaseName">The name of the database from the configuration to use.</param>
        public VmStaticRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;

        }
        /// <summary>
        /// Returns all the VmStatic domain objects with the given vds_group_id and with nics connected to network with name = networkName.
        /// If no results are found, an empty List is returned.
        /// </summary>
        /// <param name="groupId">vds group id.</param>
        /// <param name="networkName">network name.</param>
        /// <returns>A <see cref="List<VmStatic>"/> that contains all the VmStatic with vds_group_id and nic connected to network with name = networkName.</returns>
        public List<VmStatic> GetvmStaticByGroupIdAndNetwork(int groupId, string networkName)
        {
            ISelectionFactory<GetvmStaticByGroupIdAndNetworkIdentity> databaseFactory = new GetvmStaticByGroupIdAndNetworkSelectionFactory();
            try
            {
                GetvmStaticByGroupIdAndNetworkIdentity identity = new GetvmStaticByGroupIdAndNetworkIdentity(groupId, networkName);
                // Find, Find and FindOne come from the base Repository and are not shown here; any
                // SqlException they raise is handled below.
                return Find(databaseFactory, new GetvmStaticByGroupIdAndNetworkFactory(), identity);
            }
            catch (SqlException ex)
            {
                // HandleSqlException always throws, so control never falls through to the return
                // below after a database error.
                HandleSqlException(ex, databaseFactory);
            }

            // Reached only if Find returns normally. HandleSqlException never returns, so this
            // line never runs after a SqlException.
            return new List<VmStatic>();
        }

         /// <summary>
        /// Returns all the VmStatic domain objects in DB.
        /// If no results are found, an empty List is returned.        
        /// </summary>        
        /// <returns>A <see cref="List<VmStatic>"/> that contains all the VmStatic.</returns>
        public List<VmStatic> GetAllFromVmStatic()
        {
            ISelectionFactory<NullableIdentity> databaseFactory = new GetAllFromVmStaticSelectionFactory();
            try
            {
                // This procedure takes no arguments; the identity exists only to satisfy the
                // generic Find signature.
                NullableIdentity identity = new NullableIdentity();
                return Find(databaseFactory, new GetAllFromVmStaticFactory(), identity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, databaseFactory);
            }

            return new List<VmStatic>();
        }
        /// <summary>
        /// Returns the VmStatic with the given vm ID.
        /// If no result is found, an empty VmStatic is returned.
        /// </summary>
        /// <param name="vm_guid">VM ID</param>
        /// <returns>A <see cref="VmStatic"/> with the given vm ID.</returns>
        public VmStatic GetVmStaticByVmGuid(Guid vm_guid)
        {
            ISelectionFactory<Guid> databaseFactory = new GetVmStaticByVmGuidSelectionFactory();
            try
            {
                // FindOne's result is returned as it is. The empty VmStatic below is reached only
                // if HandleSqlException were to return, which it never does.
                return FindOne(databaseFactory, new GetVmStaticByVmGuidFactory(), vm_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, databaseFactory);
            }

            return new VmStatic();
        }

        /// <summary>
        /// Returns the all the VmStatic with the given vds group ID.
        /// If no result is found, an empty List is returned.
        /// </summary>
        /// <param name="vds_group_id">VDS group ID</param>
        /// <returns>A <see cref="List<VmStatic>"/> that contains all the VmStatic with the given vds group ID.</returns>
        public List<VmStatic> GetVmStaticByVdsGroup(int vds_group_id)
        {
            ISelectionFactory<int> databaseFactory = new GetVmStaticByVdsGroupSelectionFactory();
            try
            {
                return Find(databaseFactory, new GetVmStaticByVdsGroupFactory(), vds_group_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, databaseFactory);
            }

            return new List<VmStatic>();
        }

        /// <summary>
        /// Returns the all the VmStatic with the given vm name.
        /// If no result is found, an empty List is returned.
        /// </summary>
        /// <param name="vm_name">VM name</param>
        /// <returns>A <see cref="List<VmStatic>"/> that contains all the VmStatic with the given vm name.</returns>
        public List<VmStatic> GetVmStaticByName(String vm_name)
        {
            ISelectionFactory<string> databaseFactory = new GetVmStaticByNameSelectionFactory();
            try
            {
                return Find(databaseFactory, new GetVmStaticByNameFactory(), vm_name);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, databaseFactory);
            }

            return new List<VmStatic>();
        }

        /// <summary>
        /// Returns the VmStatic rows for the given vds_id. Errors are mapped the same way as in the
        /// other finders.
        /// </summary>
        public List<VmStatic> GetVmStaticWithFailbackByVdsId(int vds_id)
        {
            ISelectionFactory<int> databaseFactory = new GetVmStaticWithFailbackByVdsIdSelectionFactory();
            try
            {
                return Find(databaseFactory, new GetVmStaticWithFailbackByVdsIdFactory(), vds_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, databaseFactory);
            }

            return new List<VmStatic>();
        }
        

        /// <summary>
        /// Adds the given VmStatic instance into the data source.        
        /// </summary>
        /// <param name="vmStatic">VmStatic to add.</param>
        public void Add(VmStatic vmStatic)
        {
            VmStaticInsertFactory factory = new VmStaticInsertFactory();
            try
            {
                // The insert factory builds the command. Any database error is converted into a
                // repository exception and is never swallowed.
                Add(factory, vmStatic);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }

        }

        /// <summary>
        /// Removes the VmStatic with the given vm ID from the data source.
        /// If no such <see cref="VmStatic"/> exists - does nothing.        
        /// </summary>
        /// <param name="vm_guid">VM ID.</param>
        public void Remove(Guid vm_guid)
        {
            IDeleteFactory<Guid> factory = new VmStaticDeleteFactory();
            try
            {
                Remove(factory, vm_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }

        }

        /// <summary>
        /// Updates the data source with the data in the given <see cref="VmStatic"/> object.        
        /// </summary>
        /// <param name="vmStatic">The <see cref="VmStatic"/> to update.</param>
        public void Save(VmStatic vmStatic)
        {
            VmStaticUpdateFactory factory = new VmStaticUpdateFactory();
            try
            {
                Save(factory, vmStatic);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }

        }

        /// <summary>
        /// Converts a SqlException into a repository exception and always throws. The mapper turns
        /// a stored-procedure parameter name into the matching business property name for
        /// validation errors.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // 50000 is the error number SQL Server gives to RAISERROR with a custom message. The
            // State byte then tells which kind of failure the procedure reported.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case (byte)SQLServer.ErrorCodes.ValidationError:
                        {
                            // The message is expected as "parameter:text". A message without a
                            // colon makes messageArray[1] throw IndexOutOfRangeException. A name
                            // the mapper does not know throws ArgumentException. In both cases
                            // that exception replaces the intended one.
                            string[] messageArray = ex.Errors[0].Message.Split(':');
                            throw new RepositoryValidationException(
                                mapper.MapDbParameterToBusinessEntityProperty(messageArray[0]),
                                messageArray[1],
                                ex);
                        }
                    case (byte)SQLServer.ErrorCodes.ConcurrencyViolationError:
                        {
                            // A concurrency violation keeps the raw SQL message, with no property
                            // mapping.
                            throw new ConcurrencyViolationException(ex.Message, ex);
                        }
                }
            }

            // Every other error number or state, including 50000 with an unlisted state, becomes a
            // general failure.
            throw new RepositoryFailureException(ex);
        }

    }

}
