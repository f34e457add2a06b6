using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace VdcDAL
{
    /// <summary>
    /// Concrete repository for vms entities.
    /// </summary>
    public class VMRepository : Repository<VM>
    {
        private string databaseName;

        #region Constructors

        /// <summary>
        /// The name is passed to the base repository, which opens the database, and is also kept
        /// here.
        /// </summary>
        public VMRepository(string databaseName):base(databaseName)
        {
            this.databaseName = databaseName;
        }

        #endregion
 
        /// <summary>
        /// Every query method follows one pattern. A SqlException goes to HandleSqlException, which
        /// always throws, so the trailing return of an empty list is never reached at run time. It
        /// only satisfies the compiler's definite-return rule.
        /// </summary>
        public System.Collections.Generic.List<VM> GetAllFromVms()
        {
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromVmsSelectionFactory();
            IDomainObjectFactory<VM> domainObjectFactory = new GetAllFromVmsFactory();
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                return Find(selectionFactory, domainObjectFactory, nullableIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new System.Collections.Generic.List<VM>();
        }

        /// <summary>
        /// The caller's text is handed whole to DbCommandFromSqlSelectionFactory, and rows are
        /// built with the full-VM factory, so the query must return every column that factory
        /// reads.
        /// </summary>
        public System.Collections.Generic.List<VM> GetVmsBySql(string query)
        {
            ISelectionFactory<String> selectionFactory = new DbCommandFromSqlSelectionFactory();
            IDomainObjectFactory<VM> domainObjectFactory = new GetAllFromVmsFactory();
            try
            {
                return Find(selectionFactory, domainObjectFactory, query);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new System.Collections.Generic.List<VM>();
        }

        /// <summary>
        /// Gets an vm instance using the primary key.
        /// </summary>
        /// <returns>The vm instance if found, null otherwise.</returns>
        public VM GetVmByVmGuid(System.Guid vm_guid)
        {
            ISelectionFactory<System.Guid> selectionFactory = new GetVmByVmGuidSelectionFactory();
            try
            {
                // FindOne's result is returned as is. The new VM() below is reached only if
                // HandleSqlException returns, which it never does.
                return FindOne(selectionFactory, new GetVmByVmGuidFactory(), vm_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new VM();
        }

        /// <summary>
        /// Returns a collection of vm instances using the specified selection factory and object factory.
        /// </summary>
        /// <returns>A collection of matching vm instances.</returns>
        public System.Collections.Generic.List<VM> GetVmsByVmTemplateGuid(System.Guid vmt_guid)
        {
            ISelectionFactory<System.Guid> selectionFactory = new GetVmsByVmTemplateGuidSelectionFactory();
            IDomainObjectFactory<VM> domainObjectFactory = new GetVmsByVmTemplateGuidFactory();
            try
            {
                return Find(selectionFactory, domainObjectFactory, vmt_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new System.Collections.Generic.List<VM>();
        }

        public System.Collections.Generic.List<VM> GetVmsRunningOnVds(int vds_id)
        {
            ISelectionFactory<int> selectionFactory = new GetVmsRunningOnVdsSelectionFactory();
            IDomainObjectFactory<VM> domainObjectFactory = new GetVmsRunningOnVdsFactory();
            try
            {

                return Find(selectionFactory, domainObjectFactory, vds_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new System.Collections.Generic.List<VM>();
        }

        public System.Collections.Generic.List<VM> GetVmsByUserId(System.Guid user_id)
        {
            ISelectionFactory<System.Guid> selectionFactory = new GetVmsByUserIdSelectionFactory();
            IDomainObjectFactory<VM> domainObjectFactory = new GetVmsByUserIdFactory();
            try
            {
                return Find(selectionFactory, domainObjectFactory, user_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new System.Collections.Generic.List<VM>();
        }

        public System.Collections.Generic.List<VM> GetVmsDedicatedToPowerClientByVdsId(int dedicated_toVds)
        {
            ISelectionFactory<int> selectionFactory = new GetVmsDedicatedToPowerClientByVdsIdSelectionFactory();
            IDomainObjectFactory<VM> domainObjectFactory = new GetVmsDedicatedToPowerClientByVdsIdFactory();
            try
            {

                return Find(selectionFactory, domainObjectFactory, dedicated_toVds);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new System.Collections.Generic.List<VM>();
        }

        /// <summary>
        /// Rows are built with the by-user factory, so this procedure must return the same columns
        /// as GetVmsByUserId.
        /// </summary>
        public System.Collections.Generic.List<VM> GetVmsByAdGroupNames(string ad_group_names)
        {
            ISelectionFactory<String> selectionFactory = new GetVmsByAdGroupNamesSelectionFactory();
            IDomainObjectFactory<VM> domainObjectFactory = new GetVmsByUserIdFactory();
            try
            {
                return Find(selectionFactory, domainObjectFactory, ad_group_names);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new System.Collections.Generic.List<VM>();
        }

        /// <summary>
        /// Insert errors are translated with the insert factory's mapper, so validation messages
        /// name parameters that factory knows.
        /// </summary>
        public void Add(VM vM)
        {
            VMInsertFactory factory = new VMInsertFactory();
            try
            {
                Add(factory, vM);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        /// <summary>
        /// Deletion reports errors through the delete factory's mapper; a validation error naming
        /// an unknown parameter surfaces as ArgumentException.
        /// </summary>
        public void Remove(System.Guid vm_guid)
        {
            IDeleteFactory<System.Guid> factory = new VMDeleteFactory();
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
        /// Method which decides whether the SQL Exception should be converted into ReposiotryException
        /// If Number = 50000 (denotes RAISERROR statement from SQL code) && State = 1 then application should throw RepositoryException to the BLL with businessproperty name and error message
        /// If Number = 50000 (denotes RAISERROR statement from SQL code) && State = 2 then application should throw ConcurrenyException to the BLL with error message
        /// If Application does not fall in any of the above 2 conditions it should throw the SQLException to DAL library which then throws RepositoryFailureException
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            //if Number = 50000 (denotes RAISERROR statement from SQL code) && State = 1 then application should throw RepositoryException to the BLL with businessproperty name and error message
            if (ex.Number == 50000)
            {
                // Only error number 50000 (a RAISERROR from the procedure) is translated. A state
                // other than 1 or 2 falls through to RepositoryFailureException.
                switch (ex.State)
                {
                    //1 is validation error
                    case 1:
                        //Splitting the Message as DBPropertyName + ':' + Message
                        string[] splitExceptionMessage = ex.Errors[0].Message.Split(':');
                        // The message must contain a colon. Without one, index 1 is out of range
                        // and IndexOutOfRangeException replaces the intended exception. A second
                        // colon cuts the message at that colon, and a name the mapper does not
                        // know throws ArgumentException.
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splitExceptionMessage[0]), splitExceptionMessage[1], ex);

                    //2 is concurrency violation
                    case 2:
                        // The full SqlException message is used here, not the split text.
                        throw new ConcurrencyViolationException(ex.Message, ex);

                }
            }
            //Throw RepositoryFailure exception for other SQL Exceptions
            throw new RepositoryFailureException(ex);
        }

        /// <summary>
        /// Gets an vm instance using the primary key.
        /// </summary>
        /// <returns>The vm instance if found, null otherwise.</returns>
        public VM GetVmByImageId(System.Guid image_guid)
        {
            ISelectionFactory<System.Guid> selectionFactory = new GetVmByImageIdSelectionFactory();
            try
            {
                return FindOne(selectionFactory, new GetVmByImageIdFactory(), image_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new VM();
        }

        /// <summary>
        /// Gets an vm instance using the primary key.
        /// </summary>
        /// <returns>The vm instance if found, null otherwise.</returns>
        public VM GetVmByImageGroupId(System.Guid image_group_id)
        {
            ISelectionFactory<System.Guid> selectionFactory = new GetVmByImageGroupIdSelectionFactory();
            try
            {
                return FindOne(selectionFactory, new GetVmByImageGroupIdFactory(), image_group_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new VM();
        }

        /// <summary>
        /// Gets an vm instance using the primary key.
        /// </summary>
        /// <returns>The vm instance if found, null otherwise.</returns>
        public VM GetVmByHibernationImageId(string image_id)
        {
            ISelectionFactory<string> selectionFactory = new GetVmByHibernationImageIdSelectionFactory();
            try
            {
                return FindOne(selectionFactory, new GetVmByHibernationImageIdFactory(), image_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new VM();
        }

        public System.Collections.Generic.List<VM> GetRunningVmsByStorageDomainId(System.Guid storage_domain_id)
        {
            ISelectionFactory<System.Guid> selectionFactory = new GetRunningVmsByStorageDomainIdSelectionFactory();
            try
            {
                // The running-VMs factory builds each VM from its row.
                return Find(selectionFactory, new GetRunningVmsByStorageDomainIdFactory(), storage_domain_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new System.Collections.Generic.List<VM>();
        }

        public System.Collections.Generic.List<VM> GetVmsByStorageDomainId(System.Guid storage_domain_id)
        {
            ISelectionFactory<System.Guid> selectionFactory = new GetVmsByStorageDomainIdSelectionFactory();
            try
            {
                // The query selects every VM on the domain, but rows are built with the
                // running-VMs factory, so both procedures must return matching columns.
                return Find(selectionFactory, new GetRunningVmsByStorageDomainIdFactory(), storage_domain_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new System.Collections.Generic.List<VM>();
        }


    }
}
