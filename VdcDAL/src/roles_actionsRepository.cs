/*
 * Gives access to roles_actions rows, which pair an action id with a role id, through the generic
 * Repository base. Reads return all rows, rows by role, by action or by ad element id, or the one
 * row for an action and role pair. Add and Remove change rows, and Remove is keyed by both ids.
 * Each call wraps its factory in a try and passes any SqlException to HandleSqlException, with the
 * factory as the name mapper.
 */
using System;
using System.Collections.Generic;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    public class roles_actionsRepository : Repository<roles_actions>
    {
        private String databaseName;
        public roles_actionsRepository(String databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        public List<roles_actions> GetAllFromroles_actions()
        {
            ISelectionFactory<NullableIdentity> factory = new GetAllFromroles_actionsSelectionFactory();
            try
            {
                // The all-rows query takes no key, so an empty NullableIdentity is passed as its
                // identity.
                NullableIdentity identity = new NullableIdentity();
                return Find<NullableIdentity>(factory, new GetAllFromroles_actionsFactory(), identity);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<roles_actions>();
        }

        public List<roles_actions> Getrole_actionsByByrole_id(Guid role_id)
        {
            ISelectionFactory<Guid> factory = new Getrole_actionsByByrole_idSelectionFactory();
            try
            {
                return Find<Guid>(factory, new Getrole_actionsByByrole_idFactory(), role_id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<roles_actions>();
        }

        /// <summary>
        /// action_id is an Int32, so this query uses an Int32 selection identity, unlike the Guid
        /// role and ad element lookups.
        /// </summary>
        public List<roles_actions> Getroles_actionsByaction_id(Int32 action_id)
        {
            ISelectionFactory<Int32> factory = new Getroles_actionsByaction_idSelectionFactory();
            try
            {
                return Find<Int32>(factory, new Getroles_actionsByaction_idFactory(), action_id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<roles_actions>();
        }

        public List<roles_actions> Getroles_actionsByAdElementId(Guid id)
        {
            ISelectionFactory<Guid> factory = new Getroles_actionsByAdElementIdSelectionFactory();
            try
            {
                // Rows are built with the same row factory as the role id lookup, so the result
                // columns are read the same way as in that query.
                return Find<Guid>(factory, new Getrole_actionsByByrole_idFactory(), id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<roles_actions>();
        }

        public roles_actions Getroles_actionsByaction_idAndByrole_id(Int32 action_id, Guid role_id)
        {
            ISelectionFactory<Getroles_actionsByaction_idAndByrole_idIdentity> factory = new Getroles_actionsByaction_idAndByrole_idSelectionFactory();
            try
            {
                // Both keys travel in one identity object because a selection factory takes a
                // single identity argument.
                Getroles_actionsByaction_idAndByrole_idIdentity identity = new Getroles_actionsByaction_idAndByrole_idIdentity(action_id, role_id);
                return FindOne<Getroles_actionsByaction_idAndByrole_idIdentity>(factory, new Getroles_actionsByaction_idAndByrole_idFactory(), identity);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new roles_actions();
        }

        public void Add(roles_actions roles_actions)
        {
            roles_actionsInsertFactory factory = new roles_actionsInsertFactory();
            try
            {
                Add(factory, roles_actions);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        public void Remove(Int32 action_id, Guid role_id)
        {
            IDeleteFactory<Deleteroles_actionsIdentity> factory = new roles_actionsDeleteFactory();
            try
            {
                // The delete uses the same packing: the action id and role id together pick the
                // row to remove.
                Deleteroles_actionsIdentity identity = new Deleteroles_actionsIdentity(action_id, role_id);
                Remove<Deleteroles_actionsIdentity>(factory, identity);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        /// <summary>
        /// Always throws. SQL error number 50000 is what SQL Server gives a RAISERROR with an
        /// ad-hoc message. State 1 of that number becomes RepositoryValidationException and State 2
        /// becomes ConcurrencyViolationException; other states and numbers become
        /// RepositoryFailureException.
        /// </summary>
        private void HandleSqlException(System.Data.SqlClient.SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // For a message "role_id:unknown role", "role_id" goes through the mapper
                        // to name the property and "unknown role" becomes the validation text.
                        String[] validationData = ex.Errors[0].Message.Split(new char[] { ':' });
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(validationData[0]), validationData[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }
}
