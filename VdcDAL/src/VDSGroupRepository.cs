/*
 * Provides typed read and write operations on host groups on top of the generic Repository base.
 * Each public method creates the factory for its operation and hands it, along with the argument,
 * to the base class's Find, FindOne, Add, Remove or Save. Any SqlException goes to
 * HandleSqlException, with that same factory acting as name mapper. HandleSqlException never
 * returns normally, so a database error always surfaces as a repository exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    public class VDSGroupRepository : Repository<VDSGroup>
    {
        private string databaseName;

        public VDSGroupRepository(string databaseName) :
            base(databaseName)
        {
            this.databaseName = databaseName;
        }

        public List<VDSGroup> GetAllFromVdsGroup()
        {
            // The factory is created before the try so the catch block can pass this same instance
            // to HandleSqlException as its name mapper.
            ISelectionFactory<NullableIdentity> selection = new GetAllFromVdsGroupSelectionFactory();
            try
            {
                // The all-rows selection needs no key, so a new empty NullableIdentity fills
                // Find's argument.
                NullableIdentity arg = new NullableIdentity();
                return Find(selection, new GetAllFromVdsGroupFactory(), arg);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, selection);
            }

            return new List<VDSGroup>();
        }

        public List<VDSGroup> GetVdsGroupsBySql(string query)
        {
            // The caller's query text becomes a command through DbCommandFromSqlSelectionFactory.
            // Rows are read with the same factory that GetAllFromVdsGroup uses.
            ISelectionFactory<string> selection = new DbCommandFromSqlSelectionFactory();
            try
            {
                return Find(selection, new GetAllFromVdsGroupFactory(), query);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, selection);
            }

            return new List<VDSGroup>();
        }

        public VDSGroup GetVdsGroupByVdsGroupId(int vds_group_id)
        {
            ISelectionFactory<Int32> selection = new GetVdsGroupByVdsGroupIdSelectionFactory();
            try
            {
                return FindOne(selection, new GetVdsGroupByVdsGroupIdFactory(), vds_group_id);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, selection);
            }

            return new VDSGroup();
        }

        public VDSGroup GetVdsGroupByVdsGroupName(string vds_group_name)
        {
            ISelectionFactory<string> selection = new GetVdsGroupByVdsGroupNameSelectionFactory();
            try
            {
                return FindOne(selection, new GetVdsGroupByVdsGroupIdFactory(), vds_group_name);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, selection);
            }

            return new VDSGroup();
        }

        /// <summary>
        /// The insert factory builds the command and also, as name mapper, interprets validation
        /// errors raised by the insert procedure.
        /// </summary>
        public void Add(VDSGroup vdsGroup)
        {
            VdsGroupInsertFactory insertFactory = new VdsGroupInsertFactory();
            try
            {
                Add(insertFactory, vdsGroup);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, insertFactory);
            }
        }

        public void Remove(Int32 group_id)
        {
            IDeleteFactory<int> deleteFactory = new VdsGroupDeleteFactory();
            try
            {
                Remove(deleteFactory, group_id);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, deleteFactory);
            }
        }

        public void Save(VDSGroup vdsGroup)
        {
            VdsGroupUpdateFactory updateFactory = new VdsGroupUpdateFactory();
            try
            {
                Save(updateFactory, vdsGroup);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, updateFactory);
            }
        }

        /// <summary>
        /// Turns a SqlException into a repository exception and always throws. SQL Server reports
        /// number 50000 for RAISERROR called with message text, so only those errors are examined
        /// further, and their state value tells the cases apart.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (50000 == ex.Number)
            {
                // this is our err code - so look at the state to deduce more details
                switch (ex.State)
                {
                    case (int)SQLServer.ErrorCodes.ValidationError:
                        // Only the first two colon-separated pieces are used. For example,
                        // "vds_group_name:already exists" gives the name vds_group_name and the
                        // text "already exists", while a message without a colon has no second
                        // piece and indexing it fails.
                        string[] exParam = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(exParam[0]), exParam[1], ex);

                    case (int)SQLServer.ErrorCodes.ConcurrencyViolationError:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }

            // Reached for every other error number, and for 50000 with a state not listed above.
            throw new RepositoryFailureException(ex);

        }

        public List<VDSGroup> GetVdsGroupsByStoragePoolId(Guid storage_pool_id)
        {
            ISelectionFactory<Guid> selection = new GetVdsGroupsByVdsStoragePoolIdSelectionFactory();
            try
            {
                return Find(selection, new GetVdsGroupsByStoragePoolIdFactory(), storage_pool_id);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, selection);
            }

            return new List<VDSGroup>();
        }
    }
}
