/*
 * Gives the permissions table a typed repository API over the base Repository. Each query pairs a
 * selection factory that builds the stored procedure command with a domain object factory that
 * turns rows into permissions objects. Add, Remove and Save use insert, delete and update
 * factories in the same way. The lookup by the permission's own id uses FindOne and the others use
 * Find, and every SqlException is routed to HandleSqlException with the factory in use.
 */
using System.Collections.Generic;
using VdcDAL.DbBroker;

namespace VdcDAL
{
    public class permissionsRepository : Repository<permissions>
    {
        private string databaseName;
        public permissionsRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }
        public permissions GetPermissionsByid(System.Guid id)
        {
            ISelectionFactory<System.Guid> selectionFactory =
                    new GetPermissionsByidSelectionFactory();

            try
            {
                return FindOne<System.Guid>(selectionFactory,
                        new GetPermissionsByidFactory(),
                        id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            // HandleSqlException throws on every path, so this fallback object is never returned.
            // It is there only because the compiler requires a return.
            return new permissions();
        }
        public List<permissions> GetPermissionsByAdElementId(System.Guid ad_element_id)
        {
            ISelectionFactory<System.Guid> selectionFactory =
                    new GetPermissionsByAdElementIdSelectionFactory();

            try
            {
                return Find<System.Guid>(selectionFactory,
                        new GetPermissionsByAdElementIdFactory(),
                        ad_element_id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<permissions>();
        }
        public List<permissions> GetPermissionsByRoleId(System.Guid role_id)
        {
            ISelectionFactory<System.Guid> selectionFactory =
                    new GetPermissionsByRoleIdSelectionFactory();

            try
            {
                return Find<System.Guid>(selectionFactory,
                        new GetPermissionsByRoleIdFactory(),
                        role_id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<permissions>();
        }
        public List<permissions> GetPermissionsByRoleIdAndNullTag(System.Guid role_id)
        {
            ISelectionFactory<System.Guid> selectionFactory =
                    new GetPermissionsByRoleIdAndNullTagSelectionFactory();

            try
            {
                // Only the selection factory differs from GetPermissionsByRoleId. Rows are built
                // with GetPermissionsByRoleIdFactory, so the procedure must return the columns
                // that factory reads.
                return Find<System.Guid>(selectionFactory,
                        new GetPermissionsByRoleIdFactory(),
                        role_id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<permissions>();
        }
        public List<permissions> GetPermissionsByVmId(System.Guid vm_id)
        {
            ISelectionFactory<System.Guid> selectionFactory =
                    new GetPermissionsByVmIdSelectionFactory();

            try
            {
                // Selects by VM id but builds rows with GetPermissionsByRoleIdFactory, the same
                // row reader the role queries use. Its result set must therefore have the same
                // columns.
                return Find<System.Guid>(selectionFactory,
                        new GetPermissionsByRoleIdFactory(),
                        vm_id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<permissions>();
        }

        public void Add(permissions permissions)
        {
            permissionsInsertFactory factory = new permissionsInsertFactory();
            try
            {
                Add(factory,
                    permissions);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                // The insert factory doubles as the mapper, so validation messages from the insert
                // procedure are named through its parameter list.
                HandleSqlException(sqlEx, factory);
            }
        }
        public void Remove(System.Guid id)
        {
            IDeleteFactory<System.Guid> deleteFactory =
                        new permissionsDeleteFactory();
            try
            {
                Remove<System.Guid>(deleteFactory,
                            id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, deleteFactory);
            }
        }
        public void Save(permissions permissions)
        {
            permissionsUpdateFactory factory = new permissionsUpdateFactory();

            try
            {
                Save(factory, permissions);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, factory);
            }
        }
        public List<permissions> GetPermissionsByRoleIdAndAdElementId(System.Guid ad_element_id,
                                        System.Guid role_id)
        {
            ISelectionFactory<GetPermissionsByRoleIdAndAdElementIdIdentity> selectionFactory =
                    new GetPermissionsByRoleIdAndAdElementIdSelectionFactory();

            try
            {
                // Find takes a single identity value, so both Guids are packed into one identity
                // object, passed in the order ad_element_id, role_id. Both are Guids, so swapping
                // them would still compile and would silently exchange the two keys.
                GetPermissionsByRoleIdAndAdElementIdIdentity identity = new GetPermissionsByRoleIdAndAdElementIdIdentity(
                    ad_element_id,
                    role_id);


                return Find<GetPermissionsByRoleIdAndAdElementIdIdentity>(selectionFactory,
                        new GetPermissionsByRoleIdAndAdElementIdFactory(),
                        identity);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new System.Collections.Generic.List<permissions>();
        }
        public List<permissions> GetPermissionByRoleId(System.Guid role_id)
        {
            ISelectionFactory<System.Guid> selectionFactory =
                    new GetPermissionByRoleIdSelectionFactory();

            try
            {
                // The row factory is qualified with DbBroker, so it is resolved from the
                // VdcDAL.DbBroker namespace rather than VdcDAL itself.
                return Find<System.Guid>(selectionFactory,
                        new DbBroker.GetPermissionByRoleIdFactory(),
                        role_id);
            }
            catch (System.Data.SqlClient.SqlException sqlEx)
            {
                HandleSqlException(sqlEx, selectionFactory);
            }

            return new List<permissions>();
        }
        /// <summary>
        /// Turns a SqlException into a repository exception. Error number 50000 is SQL Server's
        /// number for RAISERROR with a message string. State 1 is treated as a field validation
        /// message and state 2 as a concurrency conflict.
        /// </summary>
        private void HandleSqlException(System.Data.SqlClient.SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // Validation..
            if (ex.Number == 50000)
            {
                string[] splittedException;
                switch (ex.State)
                {
                    case 1:
                        {
                            // Example: "id:not found" yields "id", which the mapper turns into a
                            // property name, and "not found", which becomes the message. A name
                            // the mapper does not know makes it throw ArgumentException instead of
                            // the validation exception.
                            splittedException = ex.Errors[0].Message.Split(':');
                            throw new RepositoryValidationException(
                                    mapper.MapDbParameterToBusinessEntityProperty(
                                            splittedException[0]),
                                            splittedException[1],
                                            ex);
                        }
                    case 2:
                        {
                            // A concurrency conflict keeps the whole SQL message; it is not split
                            // and no mapper is called.
                            throw new ConcurrencyViolationException(ex.Message,
                                                ex);
                        }
                }
            }
            // Every SqlException not matched above ends here, including number 50000 with a state
            // other than 1 or 2.
            throw new RepositoryFailureException(ex);
        }

    }
}
