/*
 * Reads user_action_map entries for one user through two queries that differ only in their
 * selection factory. Both methods pass that factory, the shared get_user_actionsFactory row
 * factory and the user Guid to the inherited Find. Any SqlException goes, with the selection
 * factory as name mapper, to HandleSqlException, which always rethrows it as a repository
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Common;

namespace VdcDAL
{
    /// <summary>
    /// Repository class for user_action_map table/view
    /// </summary>
    /// 
    public class user_action_mapRepository : Repository<user_action_map>
    {
        string databaseName = null;

        public user_action_mapRepository(string databaseName) : base(databaseName) 
        {
            this.databaseName = databaseName;
        }

        #region Find statements


        /// <summary>
        /// Executes search command for select method: 'get_user_actions_without_adelement_tag'.
        /// </summary>
        /// <param name="user_id"></parm> 
        /// <returns>Collection of user_action_map instances.</returns>
        public List<user_action_map> get_user_actions_without_adelement_tag(Guid user_id)
        {
            // Differs from get_user_actions only in this selection factory; the rows come back
            // through the same row factory.
            ISelectionFactory<Guid> selectionFactory = new get_user_actionsWithoutAdElementTagSelectionFactory();
            try
            {

            return Find(selectionFactory, new get_user_actionsFactory(), 
                user_id);
            }
            catch (SqlException sqlException)
            {
            // HandleSqlException always throws, so control never leaves this catch block normally.
            HandleSqlException(sqlException, selectionFactory);
            }
            return new List<user_action_map>();       
            
        }

        public List<user_action_map> get_user_actions(Guid user_id)
        {
            ISelectionFactory<Guid> selectionFactory = new get_user_actionsSelectionFactory();
            try
            {

            return Find(selectionFactory, new get_user_actionsFactory(), 
                user_id);
            }
            catch (SqlException sqlException)
            {
            HandleSqlException(sqlException, selectionFactory);
            }
            return new List<user_action_map>();       
            
        }

    #endregion Find statements

        #region Exceptions handling

        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // 50000 is the SQL Server number for errors raised with custom text. State 1 becomes a
            // validation exception and State 2 a concurrency exception.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // Expects a message in the form name:text, so "user_id:not found" gives
                        // "user_id" to the mapper and passes "not found" on.
                        String[] indexes = ex.Errors[0].Message.Split(new char[] { ':' });                        
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(indexes[0]), indexes[1], ex);                        
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);

                    default: break;
                }
            }
            // Every other number or state ends here, so the method always throws.
            throw new RepositoryFailureException(ex);

        }


        #endregion Exceptions handling
    }
}
