using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;

namespace VdcDAL
{
        /// <summary>
        /// Concrete repository for vm_templates entities.
        /// </summary>
        public class VmTemplateRepository : Repository<VmTemplate>
        {

            private string databaseName;

            #region Constructors

            /// <summary>
            /// The name goes to the base repository and is also kept in this field.
            /// </summary>
            public VmTemplateRepository(string databaseName)
                : base(databaseName)
            {
                this.databaseName = databaseName;
            }

            #endregion

            /// <summary>
            /// Gets a vmt instance using the primary key.
            /// </summary>
            /// <returns>The vmt instance if found, null otherwise.</returns>
            public VmTemplate GetVmTemplateByVmtGuid(System.Guid vmt_guid)
            {
                // SqlException handling always throws, so the fallback return below is reached
                // only at compile time.
                ISelectionFactory<System.Guid> selectionFactory = new GetVmTemplateByVmtGuidSelectionFactory();
                try
                {
                    return FindOne(selectionFactory, new GetVmTemplateByVmtGuidFactory(), vmt_guid);
                }
                catch (SqlException ex)
                {
                    HandleSqlException(ex, selectionFactory);
                }
                return new VmTemplate();
            }


            /// <summary>
            /// Returns a collection of vmt instances using the specified selection factory and object factory.
            /// </summary>
            /// <returns>A collection of matching vmt instances.</returns>
            public System.Collections.Generic.List<VmTemplate> GetVmTemplateByStorageDomainId(System.Guid storage_domain_id)
            {
                ISelectionFactory<System.Guid> selectionFactory = new GetVmTemplateByStorageDomainIdSelectionFactory();
                try
                {
                    // Rows are built with the single-template factory, so this procedure must
                    // return the same columns as the by-guid lookup.
                    return Find(selectionFactory, new GetVmTemplateByVmtGuidFactory(), storage_domain_id);
                }
                catch (SqlException ex)
                {
                    HandleSqlException(ex, selectionFactory);
                }
                return new System.Collections.Generic.List<VmTemplate>();
            }


            /// <summary>
            /// Returns a collection of vmt instances using the specified selection factory and object factory.
            /// </summary>
            /// <returns>A collection of matching vmt instances.</returns>
            public System.Collections.Generic.List<VmTemplate> GetVmTemplateByVdsGroupId(int vds_group_id)
            {
                ISelectionFactory<int> selectionFactory = new GetVmTemplateByVdsGroupIdSelectionFactory();
                try
                {
                    return Find(selectionFactory, new GetVmTemplateByVdsGroupIdFactory(), vds_group_id);
                }
                catch (SqlException ex)
                {
                    HandleSqlException(ex, selectionFactory);
                }
                return new System.Collections.Generic.List<VmTemplate>();
            }

            /// <summary>
            /// Returns a collection of vmt instances using the specified selection factory and object factory.
            /// </summary>
            /// <returns>A collection of matching vmt instances.</returns>
            public System.Collections.Generic.List<VmTemplate> GetAllFromVmTemplates()
            {
                ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromVmTemplatesSelectionFactory();
                IDomainObjectFactory<VmTemplate> domainObjectFactory = new GetAllFromVmTemplatesFactory();
                try
                {
                    NullableIdentity nullableIdentity = new NullableIdentity();
                    return Find(selectionFactory, domainObjectFactory, nullableIdentity);
                }
                catch (SqlException ex)
                {
                    HandleSqlException(ex, selectionFactory);
                }
                return new System.Collections.Generic.List<VmTemplate>();
            }

            /// <summary>
            /// Runs caller-supplied SQL through DbCommandFromSqlSelectionFactory. The result must
            /// include every column the all-templates factory reads.
            /// </summary>
            public System.Collections.Generic.List<VmTemplate> GetVmTemplatesBySql(string query)
            {
                ISelectionFactory<String> selectionFactory = new DbCommandFromSqlSelectionFactory();
                IDomainObjectFactory<VmTemplate> domainObjectFactory = new GetAllFromVmTemplatesFactory();
                try
                {
                    return Find(selectionFactory, domainObjectFactory, query);
                }
                catch (SqlException ex)
                {
                    HandleSqlException(ex, selectionFactory);
                }
                return new System.Collections.Generic.List<VmTemplate>();
            }

            /// <summary>
            /// Inserts a new vmt instance into the database.
            /// </summary>
            /// <param name="vmTemplate">The vmt object to be inserted.</param>
            public void Add(VmTemplate vmTemplate)
            {
                VmTemplateInsertFactory factory = new VmTemplateInsertFactory();
                try
                {
                    Add(factory, vmTemplate);
                }
                catch (SqlException ex)
                {
                    HandleSqlException(ex, factory);
                }
            }

            /// <summary>
            /// Delete a vmt instance from the database.
            /// </summary>
            /// <param name="vmt_guid">The id of the vmt object to be deleted.</param>
            public void Remove(System.Guid vmt_guid)
            {
                IDeleteFactory<System.Guid> factory = new VmTemplateDeleteFactory();
                try
                {
                    Remove(factory, vmt_guid);
                }
                catch (SqlException ex)
                {
                    HandleSqlException(ex, factory);
                }
            }

            /// <summary>
            /// Updates go through the update factory, whose mapper names the fields in any
            /// validation error.
            /// </summary>
            public void Save(VmTemplate vmTemplate)
            {
                VmTemplateUpdateFactory factory = new VmTemplateUpdateFactory();              
                try
                {
                    Save(factory, vmTemplate);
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
            private void HandleSqlException(SqlException ex,IDbToBusinessEntityNameMapper mapper)
            {
                //if Number = 50000 (denotes RAISERROR statement from SQL code) && State=1 then application should throw RepositoryException to the BLL with businessproperty name and error message
                if (ex.Number == 50000)
                {
                    // Same translation as in VMRepository: only number 50000 with state 1 or 2 is
                    // converted, and everything else becomes RepositoryFailureException.
                    switch (ex.State)
                    {
                        //1 is validation error
                        case 1:
                            //Splitting the Message as DBPropertyName + ':' + Message
                            string[] splitExceptionMessage = ex.Errors[0].Message.Split(':');
                            // The first colon separates the parameter name from the text. A
                            // message with no colon throws IndexOutOfRangeException, and text
                            // after a second colon is dropped.
                            throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splitExceptionMessage[0]), splitExceptionMessage[1], ex);

                        //2 is concurrency violation
                        case 2:
                            throw new ConcurrencyViolationException(ex.Message, ex);

                    }
                }
                //Throw RepositoryFailure exception for other SQL Exceptions
                throw new RepositoryFailureException(ex);
            }

            /// <summary>
            /// Gets an vmt instance using the primary key.
            /// </summary>
            /// <returns>The vmt instance if found, null otherwise.</returns>
            public VmTemplate GetVmTemplateByImageId(System.Guid image_guid)
            {
                ISelectionFactory<System.Guid> selectionFactory = new GetVmTemplateByImageIdSelectionFactory();
                try
                {
                    // The fallback new VmTemplate() below is never returned, because the handler
                    // always throws.
                    return FindOne(selectionFactory, new GetVmTemplateByImageIdFactory(), image_guid);
                }
                catch (SqlException ex)
                {
                    HandleSqlException(ex, selectionFactory);
                }
                return new VmTemplate();
            }

        }

}
