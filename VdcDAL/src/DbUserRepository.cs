/*
 * Exposes typed queries and writes for DbUser rows on top of the generic Repository base. Each
 * public method pairs a selection, insert, update or delete factory with a domain-object factory
 * and hands them to the inherited Find, FindOne, Add, Remove or Save. Any SqlException goes to
 * HandleSqlException. That handler turns database-raised errors into repository exceptions, using
 * the same factory as an IDbToBusinessEntityNameMapper to translate database parameter names into
 * entity property names.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace VdcDAL
{
    public class DbUserRepository : Repository<DbUser>
    {
        private string databaseName;

        public DbUserRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }
        public List<DbUser> Gettime_leasedusers_by_vm_pool_id(int vm_pool_id)
        {
            ISelectionFactory<int> factory = new Gettime_leasedusers_by_vm_pool_idSelectionFactory();

            try
            {
                // Find runs the command the selection factory builds for vm_pool_id and uses the
                // domain factory to turn each returned row into a DbUser.
                return this.Find(factory, new Gettime_leasedusers_by_vm_pool_idFactory(), vm_pool_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            // Never reached, because HandleSqlException throws on every path, but C# still
            // requires a return after the catch; the same holds for the other fallback returns in
            // this class.
            return new List<DbUser>();
        }
        public DbUser GetUserByUserId(Guid user_id)
        {
            ISelectionFactory<Guid> factory = new GetUserByUserIdSelectionFactory();

            try
            {
                return this.FindOne(factory, new GetUserByUserIdFactory(), user_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new DbUser();
        }
        public DbUser GetUserByUserName(string username)
        {
            ISelectionFactory<string> factory = new GetUserByUserNameSelectionFactory();

            try
            {
                // Rows found by user name are built with the same factory used for the lookup by
                // user id.
                return this.FindOne(factory, new GetUserByUserIdFactory(), username);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new DbUser();
        }

        public List<DbUser> GetAllFromUsers()
        {
            ISelectionFactory<NullableIdentity> factory = new GetAllFromUsersSelectionFactory();

            try
            {
                // The all-users selection takes no key, so an empty NullableIdentity fills the
                // typed argument Find expects.
                NullableIdentity ignore = new NullableIdentity();
                return this.Find(factory, new GetAllFromUsersFactory(), ignore);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<DbUser>();
        }

        public List<DbUser> GetUsersBySql(string query)
        {
            ISelectionFactory<String> factory = new DbCommandFromSqlSelectionFactory();

            try
            {
                // The caller's SQL text itself is the selection input, and each returned row is
                // built with the all-users factory.
                return this.Find(factory, new GetAllFromUsersFactory(), query);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<DbUser>();
        }

        public List<DbUser> GetUsersByVmGuid(Guid vm_guid)
        {
            ISelectionFactory<Guid> factory = new GetUsersByVmGuidSelectionFactory();

            try
            {
                return this.Find(factory, new GetUsersByVmGuidFactory(), vm_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<DbUser>();
        }

        public void Add(DbUser dbUser)
        {
            DbUserInsertFactory factory = new DbUserInsertFactory();

            try
            {
                Add(factory, dbUser);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        public void Remove(Guid user_id)
        {
            IDeleteFactory<Guid> factory = new DbUserDeleteFactory();

            try
            {
                Remove(factory, user_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        public void Save(DbUser dbUser)
        {
            DbUserUpdateFactory factory = new DbUserUpdateFactory();

            try
            {
                Save(factory, dbUser);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }
        /// <summary>
        /// Number 50000 is what SQL Server reports for a RAISERROR given message text rather than a
        /// message id, and its State selects the meaning. State 1 carries 'parameter:message': for
        /// example, 'name:too long' becomes a RepositoryValidationException on the property the
        /// mapper returns for name, with text 'too long'. State 2 is a concurrency conflict, and
        /// anything else becomes RepositoryFailureException. Every path throws.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                string[] erroParams;
                switch (ex.State)
                {
                    case 1:
                        erroParams = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(erroParams[0]), erroParams[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }

}
