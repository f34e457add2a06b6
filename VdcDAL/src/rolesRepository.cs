/*
 * Gives callers typed reads and writes on roles. Each public method picks a selection, insert,
 * update or delete factory, passes it with its argument to the matching base Repository method,
 * and sends any SqlException to HandleSqlException. The factory also acts as the name mapper
 * there, so a database parameter named in an error can be reported as an entity property.
 * HandleSqlException throws on every path, so a caught SqlException always ends in another
 * exception.
 */
using System;
using System.Collections.Generic;
using VdcDAL;
using System.Data.SqlClient;

namespace VdcDAL
{
    public class rolesRepository : Repository<roles>
    {
        private string databaseName;
        
        public rolesRepository(string databaseName) : base(databaseName) 
        {
            this.databaseName = databaseName;
        }

        public roles GetRolsByid(Guid id)
        {
            // The factory is created before the try so the catch can pass it to HandleSqlException
            // as the name mapper.
            ISelectionFactory<Guid> selectionFactory = new GetRolsByidSelectionFactory();
            try
            {
                return FindOne(selectionFactory, new GetRolsByidFactory(), id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new roles();
        }

        public roles GetRoleByName(string name)
        {
            ISelectionFactory<string> selectionFactory = new GetRoleByNameSelectionFactory();
            try
            {
                return FindOne(selectionFactory, new GetRoleByNameFactory(), name);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new roles();
        }

        public List<roles> GetAllFromRole()
        {
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromRoleSelectionFactory();
            try
            {
                // Find needs an identity argument even for the unfiltered list, so a new
                // NullableIdentity is passed.
                NullableIdentity id = new NullableIdentity();
                return Find(selectionFactory, new GetAllFromRoleFactory(), id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new List<roles>();
        }

        public List<roles> GetRolesByAdElementId(Guid ad_element_id)
        {
            ISelectionFactory<Guid> selectionFactory = new GetRolesByAdElementIdSelectionFactory();
            try
            {
                return Find(selectionFactory, new GetRolesByAdElementIdFactory(), ad_element_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new List<roles>();
        }

        public List<roles> GetRolesByAdElementIdAndNullTag(Guid ad_element_id)
        {
            // These two factories are in VdcDAL.DbBroker, unlike the others here, so they are
            // named in full.
            ISelectionFactory<Guid> selectionFactory = new VdcDAL.DbBroker.GetRolesByAdElementIdAndNullTagSelectionFactory();
            try
            {
                return Find(selectionFactory, new VdcDAL.DbBroker.GetRolesByAdElementIdAndNullTagFactory(), ad_element_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }
            return new List<roles>();
        }

        public void Add(roles roles)
        {
            rolesInsertFactory insertFactory = new rolesInsertFactory();
            try
            {
                Add(insertFactory, roles);
            }
            catch (SqlException ex)
            {
                // Insert, delete and update errors go through the same handler, with the write
                // factory as mapper.
                HandleSqlException(ex, insertFactory);
            }
        }

        public void Remove(Guid id)
        {
            IDeleteFactory<Guid> deleteFactory = new rolesDeleteFactory();
            try
            {
                Remove(deleteFactory, id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, deleteFactory);
            }
        }

        public void Save(roles roles)
        {
            rolesUpdateFactory updateFactory = new rolesUpdateFactory();
            try
            {
                Save(updateFactory, roles);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, updateFactory);
            }
        }

        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // 50000 is the number SQL Server gives errors raised with RAISERROR and a message
            // string; State then selects how the error is turned into an exception.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // State 1 expects a message of the form parameter:text; for example,
                        // name:already exists splits into name, which the mapper turns into a
                        // property name, and already exists, the validation text. Only the part
                        // between the first and second colon is kept as text.
                        string[] errorParts = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(errorParts[0]), errorParts[1], ex);
                    case 2:
                        // State 2 signals a concurrency conflict and keeps the original message.
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            // Other states and other error numbers end here as a general failure wrapping the
            // SqlException.
            throw new RepositoryFailureException(ex);
        }
    }
}
