namespace VdcDAL
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;


    /// <summary>
    /// A repository for VM runtime state. Every call turns a SqlException into a repository
    /// exception through HandleSqlException.
    /// </summary>
    public class VmDynamicRepository : Repository<VmDynamic>
    {
        private string databaseName;

        public VmDynamicRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        /// <summary>
        /// Retrieves a list of VmDynamic from VmDynamic.
        /// </summary>
        /// <returns>
        /// A List containing VmDynamic entities with the following properties populated:
        /// vm_guid, interfaces, ip_address, last_vds_run_on, status, migrating_to_vds, display, app_list
        /// </returns>
        public List<VmDynamic> GetAllFromVmDynamic()
        {
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromVmDynamicSelectionFactory();
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                
                // The NullableIdentity is an empty placeholder, because the select procedure takes
                // no arguments.
                return Find<NullableIdentity>(selectionFactory,
                    new GetAllFromVmDynamicFactory(), nullableIdentity);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            // This is reached only if HandleSqlException returns, and it always throws, so in
            // practice the empty list is never returned.
            return new List<VmDynamic>();
        }

        /// <summary>
        /// Retrieve VmDynamic by specified parameters
        /// </summary>
        /// <param name="vm_guid">vm_guid</param>
        /// <returns></returns>
        public VmDynamic GetVmDynamicByVmGuid(Guid vm_guid)
        {
            ISelectionFactory<Guid> selectionFactory = new GetVmDynamicByVmGuidSelectionFactory();
            try
            {
                return FindOne<Guid>(selectionFactory,
                    new GetVmDynamicByVmGuidFactory(), vm_guid);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            // HandleSqlException always throws, so this default VmDynamic is not returned when the
            // query fails.
            return new VmDynamic();
        }

        /// <summary>
        /// Adds a VmDynamic. 
        /// </summary>
        /// <param name="vmDynamic">VmDynamic entity to be added.</param>
        public void Add(VmDynamic vmDynamic)
        {
            VmDynamicInsertFactory insertFactory = new VmDynamicInsertFactory();
            try
            {
                Add(insertFactory, vmDynamic);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, insertFactory);
            }
        }

        /// <summary>
        /// Deletes an existing VmDynamic.
        /// </summary>
        /// <param name="vm_guid">vm_guid of the VmDynamic to be removed.</param>
        public void Remove(Guid vm_guid)
        {
            IDeleteFactory<Guid> deleteFactory = new VmDynamicDeleteFactory();
            try
            {
                Remove<Guid>(deleteFactory, vm_guid);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, deleteFactory);
            }
        }

        /// <summary>
        /// Saves changes for an existing VmDynamic.
        /// </summary>
        /// <param name="vmDynamic">VmDynamic entity with updated values</param>
        public void Save(VmDynamic vmDynamic)
        {
            VmDynamicUpdateFactory updateFactory = new VmDynamicUpdateFactory();
            try
            {
                Save(updateFactory, vmDynamic);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, updateFactory);
            }
        }

        /// <summary>
        /// Error 50000 is the number for user-raised errors. State 1 means validation with the
        /// message "parameter:text", and state 2 means a concurrency conflict. Anything else is a
        /// general failure.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // This expects "name:message". A message with no colon makes parts[1]
                        // throw IndexOutOfRangeException, and any extra colons cut the text short.
                        string[] parts = ex.Errors[0].Message.Split(':');
                        // The mapper turns the database parameter name into an entity property. An
                        // unmapped name throws ArgumentException from here.
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(parts[0]), parts[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            // This is reached for any other error number or state, so the method never returns
            // normally.
            throw new RepositoryFailureException(ex);
        }


        /// <summary>
        /// Retrieve a list of VmDynamic objects with the specified vds_id
        /// </summary>
        /// <param name="vds_id"></param>
        /// <returns></returns>
        public List<VmDynamic> GetVmsDynamicRunningOnVds(int vds_id)
        {
            ISelectionFactory<int> selectionFactory = new GetVmsDynamicRunningOnVdsSelectionFactory();
            try
            {
                return Find<int>(selectionFactory,
                    new GetVmsDynamicRunningOnVdsFactory(), vds_id);
            }
            catch (SqlException ex)
            {
                this.HandleSqlException(ex, selectionFactory);
            }
            return new List<VmDynamic>();
        }
    }
}
