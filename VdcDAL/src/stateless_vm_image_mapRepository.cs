using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Repository for stateless machine images, keyed by image guid and grouped by machine guid.
    /// </summary>
    public class stateless_vm_image_mapRepository : Repository<stateless_vm_image_map>
    {
        private string databaseName;

        public stateless_vm_image_mapRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }


        /// <summary>
        /// Retrieves a List of stateless_vm_image_map objects, based on the search criteria: SP_GET_ALL
        /// </summary>
        public List<stateless_vm_image_map> GetAllFromstateless_vm_image_map()
        {
            ISelectionFactory<NullableIdentity> dalSelectionFactory = new GetAllFromstateless_vm_image_mapSelectionFactory();

            try
            {
                NullableIdentity nullIdentity = new NullableIdentity();
                return Find(dalSelectionFactory, new GetAllFromstateless_vm_image_mapFactory(), nullIdentity);
            }
            catch (SqlException ex)
            {
                // HandleSqlException always throws; the empty list below is only a fallback.
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<stateless_vm_image_map>();
        }

        /// <summary>
        /// image_guid
        /// Get a stateless_vm_image_map by primary key: SP_GET_BY_IMAGE_GUID
        /// </summary>
        public stateless_vm_image_map Getstateless_vm_image_mapByimage_guid(Guid image_guid)
        {
            ISelectionFactory<Guid> dalSelectionFactory = new Getstateless_vm_image_mapByimage_guidSelectionFactory();

            try
            {
                // The image guid names at most one map row, so a single entity is returned.
                return FindOne(dalSelectionFactory, new Getstateless_vm_image_mapByimage_guidFactory(), image_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            // A default entity is returned only if exception handling ever returns instead of
            // throwing.
            return new stateless_vm_image_map();
        }

        /// <summary>
        /// vm_guid
        /// Get a stateless_vm_image_map by primary key: SP_GET_BY_VM_GUID
        /// </summary>
        public List<stateless_vm_image_map> Getstateless_vm_image_mapByvm_guid(Guid vm_guid)
        {
            ISelectionFactory<Guid> dalSelectionFactory = new Getstateless_vm_image_mapByvm_guidSelectionFactory();

            try
            {
                // A machine may have several stateless images, so this returns a list, empty when
                // there are none.
                return Find(dalSelectionFactory, new Getstateless_vm_image_mapByvm_guidFactory(), vm_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<stateless_vm_image_map>();
        }
        /// <summary>
        /// Inserts a new stateless_vm_image_map and persists it in the database.
        /// </summary>
        public void Add(stateless_vm_image_map stateless_vm_image_map)
        {
            stateless_vm_image_mapInsertFactory dalInsertFactory = new stateless_vm_image_mapInsertFactory();

            try
            {
                Add(dalInsertFactory, stateless_vm_image_map);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalInsertFactory);
            }
        }

        /// <summary>
        /// Removes the stateless_vm_image_map from the database
        /// </summary>
        public void Remove(Guid image_guid)
        {
            IDeleteFactory<Guid> factory = new stateless_vm_image_mapDeleteFactory();

            try
            {
                // Removal is by image guid only, matching the single-row lookup.
                Remove<Guid>(factory, image_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        /// <summary>
        /// Updates a stateless_vm_image_map entity on the database
        /// </summary>
        public void Save(stateless_vm_image_map stateless_vm_image_map)
        {
            stateless_vm_image_mapUpdateFactory dalUpdateFactory = new stateless_vm_image_mapUpdateFactory();

            try
            {
                // The update factory leaves out a null drive mapping, so saving cannot clear that
                // column to NULL.
                Save(dalUpdateFactory, stateless_vm_image_map);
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
            // Only errors the procedures raise with number 50000 are converted by state.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // State 1 text must be "parameter:reason"; a missing colon or an unmapped
                        // name throws a different exception than the validation one.
                        string[] splittedMessage = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splittedMessage[0]), splittedMessage[1], ex);

                    case 2:
                        // State 2 means the procedure refused the change because the row was
                        // altered or missing.
                        throw new ConcurrencyViolationException(ex.Message, ex);

                    default:

                        break;
                }
            }

            throw new RepositoryFailureException(ex);
        }

    }        
}
