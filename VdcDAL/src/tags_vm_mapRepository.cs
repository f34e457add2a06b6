/*
 * Repository for rows that link tags to VMs. Each query method creates a selection factory for the
 * stored procedure and wraps multiple keys in one identity object. It then passes both, with a row
 * factory, to the base Find for a list or FindOne for a single row. Add, Save and Remove go
 * through insert, update and delete factories in the same way. Every SqlException is handed to
 * HandleSqlException, which always throws, so the fallback values returned after each catch are
 * never reached at run time.
 */
using System;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;

namespace VdcDAL
{
    public class tags_vm_mapRepository : Repository<tags_vm_map>
    {
        private string databaseName;

        public tags_vm_mapRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        public List<tags_vm_map> GetTimeLeasedUsersVmsByGroupIdAndPoolId(Guid groupId, int vm_pool_id)
        {
            // The selection factory is also the name mapper given to HandleSqlException, so a
            // validation error is translated with this procedure's parameter names.
            ISelectionFactory<GetTimeLeasedUsersVmsByGroupIdAndPoolIdIdentity> summarySelectionFactory = new GetTimeLeasedUsersVmsByGroupIdAndPoolIdSelectionFactory();
            try
            {
                // Group id and pool id are bundled into one identity because each Find call takes
                // a single identity value.
                GetTimeLeasedUsersVmsByGroupIdAndPoolIdIdentity id = new GetTimeLeasedUsersVmsByGroupIdAndPoolIdIdentity(groupId, vm_pool_id);
                return Find(summarySelectionFactory, new GetTimeLeasedUsersVmsByGroupIdAndPoolIdFactory(), id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, summarySelectionFactory);
            }
            // HandleSqlException always throws, so this empty list only satisfies the compiler.
            return new List<tags_vm_map>();
        }
        
        public List<tags_vm_map> GetAllFromtags_vm_map()
        {
            ISelectionFactory<NullableIdentity> summarySelectionFactory = new GetAllFromtags_vm_mapSelectionFactory();
            try
            {
                // The all-rows query takes no key; an empty NullableIdentity fills the identity
                // slot.
                NullableIdentity id = new NullableIdentity();
                return Find(summarySelectionFactory, new GetAllFromtags_vm_mapFactory(), id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, summarySelectionFactory);
            }
            return new List<tags_vm_map>();
        }

        public List<tags_vm_map> Gettags_vm_mapByTagName(string tag_name)
        {
            ISelectionFactory<string> summarySelectionFactory = new Gettags_vm_mapByTagNameSelectionFactory();
            try
            {
                // A single string key needs no identity type and is passed directly.
                return Find(summarySelectionFactory, new Gettags_vm_mapByTagNameFactory(), tag_name);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, summarySelectionFactory);
            }
            return new List<tags_vm_map>();
        }

        public List<tags_vm_map> Gettags_vm_mapByAdElementId(Guid id)
        {
            ISelectionFactory<Guid> summarySelectionFactory = new Gettags_vm_mapByAdElementIdSelectionFactory();
            try
            {
                return Find(summarySelectionFactory, new Gettags_vm_mapByTagNameFactory(), id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, summarySelectionFactory);
            }
            return new List<tags_vm_map>();
        }

        public tags_vm_map GetTagVmByTagIdAndByvmId(int tag_id, Guid vm_id)
        {
            ISelectionFactory<GetTagVmByTagIdAndByvmIdIdentity> summarySelectionFactory = new GetTagVmByTagIdAndByvmIdSelectionFactory();
            try
            {
                GetTagVmByTagIdAndByvmIdIdentity id = new GetTagVmByTagIdAndByvmIdIdentity(tag_id, vm_id);
                // FindOne is used because one tag and one VM identify at most one mapping.
                return FindOne(summarySelectionFactory, new GetTagVmByTagIdAndByvmIdFactory(), id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, summarySelectionFactory);
            }
            // As with the list methods, this new empty mapping is never returned, because the
            // handler throws.
            return new tags_vm_map();
        }

        public List<tags_vm_map> GetTagVmByVmId(Guid vm_id)
        {
            ISelectionFactory<GetTagVmByByvmIdIdentity> summarySelectionFactory = new GetTagVmByVmIdSelectIonFactory();
            try
            {
                // One VM id is wrapped in its own identity type; every tag mapped to that VM is
                // returned.
                GetTagVmByByvmIdIdentity id = new GetTagVmByByvmIdIdentity(vm_id);
                return Find(summarySelectionFactory, new GetTagVmByTagIdAndByvmIdFactory(), id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, summarySelectionFactory);
            }
            return new List<tags_vm_map>();
        }

        public List<tags_vm_map> GetTagVmByVmIdAndDefaultTag(Guid vm_id)
        {
            ISelectionFactory<GetTagVmByByvmIdIdentity> summarySelectionFactory = new GetTagVmByVmIdAndDefaultTagSelectIonFactory();
            try
            {
                // Same key and row factory as GetTagVmByVmId; only the selection factory, and so
                // the stored procedure, differs.
                GetTagVmByByvmIdIdentity id = new GetTagVmByByvmIdIdentity(vm_id);
                return Find(summarySelectionFactory, new GetTagVmByTagIdAndByvmIdFactory(), id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, summarySelectionFactory);
            }
            return new List<tags_vm_map>();
        }

        public tags_vm_map GetVmTagsByVmIdAndAdElementId(Guid ad_id, Guid vm_id)
        {
            ISelectionFactory<GetVmadsByVmIdAndAdElementIdIdentity> summarySelectionFactory = new GetVmTagsByVmIdAndAdElementIdSelectionFactory();
            try
            {
                // The identity holds the ad element id first and the VM id second, in the order
                // the constructor takes them.
                GetVmadsByVmIdAndAdElementIdIdentity id = new GetVmadsByVmIdAndAdElementIdIdentity(ad_id, vm_id);
                return FindOne(summarySelectionFactory, new GetTagVmByTagIdAndByvmIdFactory(), id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, summarySelectionFactory);
            }
            return new tags_vm_map();
        }

        public void Add(tags_vm_map tags_vm_map)
        {
            tags_vm_mapInsertFactory summaryInsertFactory = new tags_vm_mapInsertFactory();
            try
            {
                // This two-argument call resolves to the base repository's Add, not to this
                // one-argument method.
                Add(summaryInsertFactory, tags_vm_map);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, summaryInsertFactory);
            }
        }

        public void Save(tags_vm_map tags_vm_map)
        {
            tags_vm_mapUpdateFactory summaryUpdateFactory = new tags_vm_mapUpdateFactory();
            try
            {
                Save(summaryUpdateFactory, tags_vm_map);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, summaryUpdateFactory);
            }
        }

        public void Remove(int tag_id, Guid vm_id)
        {
            IDeleteFactory<Deletetags_vm_mapIdentity> deletetags_vm_mapFactory = new tags_vm_mapDeleteFactory();
            try
            {
                // Rows are deleted by the tag id and VM id pair.
                Deletetags_vm_mapIdentity id = new Deletetags_vm_mapIdentity(tag_id, vm_id);
                Remove(deletetags_vm_mapFactory, id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, deletetags_vm_mapFactory);
            }
        }


        /// <summary>
        /// Converts a SqlException into a repository exception and always throws. Error 50000 with
        /// state 1 becomes a validation error and state 2 a concurrency error; any other number or
        /// state becomes RepositoryFailureException.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // According to KB 308645 and where @@ERROR may be 0, but the SQLClient message handler got the error
            // That condition is covered since we watch for 50000 error and not for 0
            if (ex.Number == 50000)
            {
                // we received one of the 2 relevant exceptions - check the state to see which error we received
                switch (ex.State)
                {
                    case 1: // validation
                        {
                            // >> The following lines are a simple way to pass back to DAL the name of the bad property as well as the value. There
                            // >> are other more sophisticated ways (such as defining specific data structures within the DAL exception itself),
                            // >> but it really depends on where the DAL will catch these exceptions, and how the other domains will collaborate
                            // >> with the DAL in terms of exceptions. For the purposes of this app (demo app), we'll keep it simple.
                            string[] values = ex.Errors[0].Message.Split(':');
                            // Worked example: message "tag_id:7" splits into "tag_id" and "7". The
                            // mapper turns "tag_id" into a property name, and "7" is reported as
                            // the bad value. A mapper that does not know the name throws
                            // ArgumentException instead.
                            throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(values[0]), values[1], ex);
                        }
                    case 2: // concurrency
                        {
                            // The SQL message is kept and the original exception is attached as
                            // the inner exception.
                            throw new ConcurrencyViolationException(ex.Message, ex);
                        }
                }

            }
            throw new RepositoryFailureException(ex);
        }
    }
}
