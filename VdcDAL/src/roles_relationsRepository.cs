/*
 * Repository for roles_relations rows, looked up or removed by a role_container_id and role_id
 * pair of GUIDs. Reads go through selection factories and Find or FindOne, and writes go through
 * insert and delete factories and Add or Remove. Two-key lookups and deletes wrap the pair in an
 * identity object first. Every SqlException is rethrown by HandleSqlException, with the failing
 * factory serving as the parameter-name mapper.
 */
namespace VdcDAL
{
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Xml.Serialization;

using VdcDAL.DbBroker.Generic;

    public class roles_relationsRepository : Repository<roles_relations>
    {
        private string databaseName = null;

        public roles_relationsRepository(string databaseName) : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        public List<roles_relations> GetAllFromroles_relations()
        {
            ISelectionFactory<NullableIdentity> factory = new GetAllFromroles_relationsSelectionFactory();
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                return base.Find(factory, new GetAllFromroles_relationsFactory(), nullableIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new List<roles_relations>(); 
        }
        /// <summary>
        /// Both GUIDs go into one identity object because the selection factory takes a single
        /// identity argument. They are passed in the same order as this method's parameters.
        /// </summary>
        public roles_relations Getroles_relationsByrole_container_idAndByrole_id(Guid role_container_id, Guid role_id)
        {
            ISelectionFactory<Getroles_relationsByrole_container_idAndByrole_idIdentity> factory = new Getroles_relationsByrole_container_idAndByrole_idSelectionFactory();
            try
            {
                Getroles_relationsByrole_container_idAndByrole_idIdentity getroles_relationsByrole_container_idAndByrole_idIdentity = new Getroles_relationsByrole_container_idAndByrole_idIdentity(role_container_id, role_id);
                return base.FindOne(factory, new Getroles_relationsByrole_container_idAndByrole_idFactory(), getroles_relationsByrole_container_idAndByrole_idIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            // HandleSqlException throws on every path, so this empty relation is never handed
            // back; it only satisfies the compiler's return rule.
            return new roles_relations(); 
        }
        /// <summary>
        /// Passes role_id alone as the identity and collects every row the selection returns into a
        /// list.
        /// </summary>
        public List<roles_relations> Getrole_children(Guid role_id)
        {
            ISelectionFactory<Guid> factory = new Getrole_childrenSelectionFactory();
            try
            {
                return base.Find(factory, new Getrole_childrenFactory(), role_id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            return new List<roles_relations>(); 
        }
        public void Add(roles_relations roles_relations)
        {
            roles_relationsInsertFactory factory = new roles_relationsInsertFactory();
            try
            {
                base.Add(factory, roles_relations);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }
        /// <summary>
        /// Removal needs both GUIDs, which are wrapped in a Deleteroles_relationsIdentity in the
        /// same order as the parameters.
        /// </summary>
        public void Remove(Guid role_container_id, Guid role_id)
        {
            IDeleteFactory<Deleteroles_relationsIdentity> factory = new roles_relationsDeleteFactory();
            try
            {
                Deleteroles_relationsIdentity deleteroles_relationsIdentity = new Deleteroles_relationsIdentity(role_container_id, role_id);
                base.Remove(factory, deleteroles_relationsIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }
        /// <summary>
        /// For Number 50000 with State 1, the first error's message is split on ':' into a
        /// parameter name and a text. For example, "role_id:not found" gives "role_id" for the
        /// mapper and "not found" as the validation message. State 2 means a concurrency violation,
        /// and anything else becomes RepositoryFailureException wrapping the original.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        string[] tokens = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(tokens[0]), tokens[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }
}
