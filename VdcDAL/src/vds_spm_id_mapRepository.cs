using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Repository for the storage-pool host id map; every query and change goes through a stored
    /// procedure and known SQL errors are turned into repository exceptions.
    /// </summary>
    public class vds_spm_id_mapRepository : Repository<vds_spm_id_map>
    {
        private string databaseName;

        public vds_spm_id_mapRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }


        /// <summary>
        /// Retrieves a List of all vds_spm_id_map objects
        /// </summary>
        public List<vds_spm_id_map> GetAllFromvds_spm_id_map()
        {
            ISelectionFactory<NullableIdentity> dalSelectionFactory = new GetAllFromvds_spm_id_mapSelectionFactory();

            try
            {
                NullableIdentity nullIdentity = new NullableIdentity();
                return Find(dalSelectionFactory, new GetAllFromvds_spm_id_mapFactory(), nullIdentity);
            }
            catch (SqlException ex)
            {
                // HandleSqlException always throws, so the empty list below is returned only if
                // that method is changed to return.
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<vds_spm_id_map>();
        }
        /// <summary>
        /// Get a vds_spm_id_map by storage_pool_id and vds_spm_id
        /// </summary>
        public vds_spm_id_map Getvds_spm_id_mapBystorage_pool_idAndByvds_spm_id(Guid storage_pool_id, int vds_spm_id)
        {
            ISelectionFactory<vds_spm_id_map> dalSelectionFactory = new Getvds_spm_id_mapBystorage_pool_idAndByvds_spm_idSelectionFactory();

            try
            {
                // The probe entity carries the storage pool id and the spm id; the middle argument
                // is passed as -1 because only the other two values select the row.
                vds_spm_id_map vds_spm_id_map = new vds_spm_id_map(storage_pool_id, -1, vds_spm_id);
                return FindOne(dalSelectionFactory, new Getvds_spm_id_mapBystorage_pool_idAndByvds_spm_idFactory(), vds_spm_id_map);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            // Reached only if HandleSqlException returns; callers then get a default entity rather
            // than null.
            return new vds_spm_id_map();
        }

        /// <summary>
        /// Returns every map row for one storage pool, or an empty list when the pool has none.
        /// </summary>
        public List<vds_spm_id_map> Getvds_spm_id_mapBystorage_pool_id(Guid storage_pool_id)
        {
            ISelectionFactory<Guid> dalSelectionFactory = new Getvds_spm_id_mapBystorage_pool_idSelectionFactory();

            try
            {
                return Find(dalSelectionFactory, new Getvds_spm_id_mapBystorage_pool_idFactory(), storage_pool_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<vds_spm_id_map>();
        }
        /// <summary>
        /// Get vds_spm_id_map by vds_id
        /// </summary>
        public vds_spm_id_map Getvds_spm_id_mapByvds_id(int vds_id)
        {
            ISelectionFactory<int> dalSelectionFactory = new Getvds_spm_id_mapByvds_idSelectionFactory();

            try
            {
                return FindOne(dalSelectionFactory, new Getvds_spm_id_mapByvds_idFactory(), vds_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new vds_spm_id_map();
        }

        /// <summary>
        /// Inserts a new vds_spm_id_map and persists it in the database.
        /// </summary>
        public void Add(vds_spm_id_map vds_spm_id_map)
        {
            // The base factory builds the insert command and maps procedure parameter names back
            // to entity properties for validation errors.
            vds_spm_id_mapBaseFactory dalInsertFactory = new vds_spm_id_mapBaseFactory();

            try
            {
                Add(dalInsertFactory, vds_spm_id_map);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalInsertFactory);
            }
        }

        /// <summary>
        /// Removes the vds_spm_id_map from the database
        /// </summary>
        public void Remove(int vds_id)
        {
            // The same base factory also implements the delete by vds_id, so one class serves both
            // insert and removal.
            IDeleteFactory<int> factory = new vds_spm_id_mapBaseFactory();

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
            // 50000 is the error number SQL Server gives to a RAISERROR raised with a message text
            // instead of a message id, so only errors raised by the procedures themselves reach
            // the state switch.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // State 1 messages are expected as "parameter:reason"; a message without a
                        // colon leaves only one part and indexing the second throws
                        // IndexOutOfRangeException instead of a validation exception.
                        string[] splittedMessage = ex.Errors[0].Message.Split(':');
                        // The mapper throws ArgumentException for a parameter name it does not
                        // know, which replaces the validation exception.
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splittedMessage[0]), splittedMessage[1], ex);

                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);

                    default:

                        // Any other state falls through to the generic failure exception below.
                        break;
                }
            }

            throw new RepositoryFailureException(ex);
        }
       
    }
}
