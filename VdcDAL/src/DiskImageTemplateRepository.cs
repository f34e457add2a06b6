using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Repository for template disk images, keyed by image guid together with template guid.
    /// </summary>
    public class DiskImageTemplateRepository : Repository<DiskImageTemplate>
    {
        private string databaseName;

        public DiskImageTemplateRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }


        /// <summary>
        /// id and vm_guid
        /// Get a DiskImageTemplate by primary key: SP_GET_BY_IDENTITY
        /// </summary>

        public DiskImageTemplate GetVmTemplateDiskByVmtGuidAndItGuid(Guid it_guid, Guid vmt_guid)
        {
            ISelectionFactory<VmTemplateImageIdentity> dalSelectionFactory = new GetVmTemplateDiskByVmtGuidAndItGuidSelectionFactory();

            try
            {
                // The pair of guids is wrapped in one identity because the selection factory takes
                // a single key.
                VmTemplateImageIdentity vmTemplateImageIdentity = new VmTemplateImageIdentity(it_guid, vmt_guid);
                return FindOne(dalSelectionFactory, new GetVmTemplateDiskByVmtGuidAndItGuidFactory(), vmTemplateImageIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new DiskImageTemplate();
        }

        /// <summary>
        /// it_guid
        /// Get a DiskImageTemplate by primary key: SP_GET_BY_IT_GUID
        /// </summary>
        public DiskImageTemplate GetVmTemplateDiskByItGuid(Guid it_guid)
        {
            ISelectionFactory<Guid> dalSelectionFactory = new GetVmTemplateDiskByItGuidSelectionFactory();

            try
            {
                // The lookup by image guid alone reuses the row factory of the two-guid lookup, so
                // both procedures must return the same columns.
                return FindOne(dalSelectionFactory, new GetVmTemplateDiskByVmtGuidAndItGuidFactory(), it_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new DiskImageTemplate();
        }

        /// <summary>
        /// vmt_guid
        /// Get a List of DiskImageTemplate by primary key: SP_GET_BY_VMTGUID
        /// </summary>
        public List<DiskImageTemplate> GetVmTemplateDisksByVmtGuid(Guid vmt_guid)
        {
            ISelectionFactory<Guid> dalSelectionFactory = new GetVmTemplateDisksByVmtGuidSelectionFactory();

            try
            {
                // One template can own many disks, so this lookup returns a list.
                return Find(dalSelectionFactory, new GetVmTemplateDisksByVmtGuidFactory(), vmt_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<DiskImageTemplate>();
        }

        /// <summary>
        /// Retrieves a List of DiskImageTemplate objects, based on the search criteria: SP_GET_ALL
        /// </summary>
        public List<DiskImageTemplate> GetAllVmTemplateDisks()
        {
            ISelectionFactory<NullableIdentity> dalSelectionFactory = new GetAllVmTemplateDisksSelectionFactory();

            try
            {
                // The empty identity stands in for "no filter" when listing all template disks.
                NullableIdentity nullIdentity = new NullableIdentity();
                return Find(dalSelectionFactory, new GetAllVmTemplateDisksFactory(), nullIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<DiskImageTemplate>();
        }

        /// <summary>
        /// Inserts a new DiskImageTemplate and persists it in the database.
        /// </summary>
        public void Add(DiskImageTemplate diskImageTemplate)
        {
            DiskImageTemplateInsertFactory dalInsertFactory = new DiskImageTemplateInsertFactory();

            try
            {
                Add(dalInsertFactory, diskImageTemplate);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalInsertFactory);
            }
        }

        /// <summary>
        /// Removes the DiskImageTemplate from the database
        /// </summary>
        public void Remove(Guid it_guid, Guid vmt_guid)
        {
            IDeleteFactory<VmTemplateImageIdentity> factory = new DiskImageTemplateDeleteFactory();

            try
            {
                // Deletion needs both guids; the image guid alone does not name a single row here.
                VmTemplateImageIdentity vmTemplateImageIdentity = new VmTemplateImageIdentity(it_guid, vmt_guid);

                Remove<VmTemplateImageIdentity>(factory, vmTemplateImageIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        /// <summary>
        /// Updates a DiskImageTemplate entity on the database
        /// </summary>
        public void Save(DiskImageTemplate diskImageTemplate)
        {
            DiskImageTemplateUpdateFactory dalUpdateFactory = new DiskImageTemplateUpdateFactory();

            try
            {
                // Save updates an existing row; a changed-row conflict reported by the procedure
                // comes back as state 2.
                Save(dalUpdateFactory, diskImageTemplate);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalUpdateFactory);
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
            // Number 50000 marks errors raised by the procedures; anything else becomes a failure
            // exception.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // A validation message must hold a colon, with the parameter name before
                        // it and the reason after.
                        string[] splittedMessage = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splittedMessage[0]), splittedMessage[1], ex);

                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);

                    default:

                        break;
                }
            }

            throw new RepositoryFailureException(ex);
        }

    }        
}
