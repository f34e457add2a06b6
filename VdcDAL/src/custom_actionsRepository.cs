using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// A specialized broker class for the 'custom_actions' table, based on a LINQ object
    /// </summary>
    public class custom_actionsRepository : Repository<custom_actions>
    {
        /// <summary>
        /// A string representing the name of the database in the Transaction Manager object.
        /// </summary>
        private string databaseName;
        /// <summary>
        /// Creates new broker object.
        /// </summary>
        /// <param name="databaseName">A string representing the name of the database in the
        /// Transaction Manager class federation</param>
        public custom_actionsRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }
        /// <summary>
        /// Retrieves a list of 'custom_actions' data entities, based on the custom_actions LINQ object.
        /// </summary>
        /// <returns>A List of 'custom_actions' objects</returns>
        public List<custom_actions> GetAllFromcustom_actions()
        {
            // The selection factory is created outside the try so the catch can pass it to
            // HandleSqlException as the parameter-name mapper.
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromcustom_actionsSelectionFactory();
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                return this.Find<NullableIdentity>(selectionFactory, new GetAllFromcustom_actionsFactory(), nullableIdentity);
            }
            catch (SqlException e)
            {
                // HandleSqlException always throws, so the empty list below is only reached if
                // that ever changes.
                HandleSqlException(e, selectionFactory);
            }
            return new List<custom_actions>();
        }
        /// <summary>
        /// Retrieves a list of 'custom_actions' data entities, based on the custom_actions LINQ object.
        /// </summary>
        /// <returns>A List of 'custom_actions' objects</returns>
        public List<custom_actions> Getcustom_actionsByTab_id(TabType tab)
        {
            ISelectionFactory<int> selectionFactory = new Getcustom_actionsByTab_idSelectionFactory();
            try
            {
                // The enum is passed as its integer value, so the stored procedure matches on the
                // numeric tab, not its name.
                return this.Find<int>(selectionFactory, new Getcustom_actionsByTab_idFactory(), (int)tab);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, selectionFactory);
            }
            return new List<custom_actions>();
        }
        /// <summary>
        /// Retrieves a 'custom_actions' entity by using a unique key.
        /// </summary>
        /// <returns>A 'custom_actions' object</returns>
        public custom_actions Getcustom_actionsByaction_id(int action_id)
        {
            ISelectionFactory<int> selectionFactory = new Getcustom_actionsByaction_idSelectionFactory();
            try
            {
                return this.FindOne<int>(selectionFactory, new Getcustom_actionsByaction_idFactory(), action_id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, selectionFactory);
            }
            // Only reached if HandleSqlException returns, which it never does; a failed lookup
            // surfaces as an exception, not as this blank entity.
            return new custom_actions();
        }
        /// <summary>
        /// Retrieves a 'custom_actions' entity by using a unique key.
        /// </summary>
        /// <returns>A 'custom_actions' object</returns>
        public custom_actions Getcustom_actionsByNameAndTab(string action_name, TabType tab)
        {
            ISelectionFactory<Getcustom_actionsByNameAndTabIdentity> selectionFactory = new Getcustom_actionsByNameAndTabSelectionFactory();
            try
            {
                Getcustom_actionsByNameAndTabIdentity nameAndTabIdentity = new Getcustom_actionsByNameAndTabIdentity(
                action_name, (int)tab);
                return this.FindOne<Getcustom_actionsByNameAndTabIdentity>(selectionFactory, new Getcustom_actionsByNameAndTabFactory(), nameAndTabIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, selectionFactory);
            }
            return new custom_actions();
        }
        /// <summary>
        /// Adds the specified 'custom_actions' entity.
        /// </summary>
        /// <param name="custom_actions">The custom_actions object.</param>
        public void Add(custom_actions custom_actions)
        {
            custom_actionsInsertFactory insertFactory = new custom_actionsInsertFactory();
            try
            {
                // On success the insert factory copies the generated action_id back onto the
                // passed entity.
                Add(insertFactory, custom_actions);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, insertFactory);
            }
        }
        /// <summary>
        /// Removes a 'custom_actions' entity by using a unique key.
        /// </summary>
        /// <param name="action_id">The action_id.</param>
        public void Remove(int action_id)
        {
            IDeleteFactory<int> deleteFactory = new custom_actionsDeleteFactory();
            try
            {
                this.Remove<int>(deleteFactory, action_id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, deleteFactory);
            }
        }
        /// <summary>
        /// Saves the specified 'custom_actions' entity.
        /// </summary>
        /// <param name="custom_actions">The custom_actions object.</param>
        public void Save(custom_actions custom_actions)
        {
            custom_actionsUpdateFactory updateFactory = new custom_actionsUpdateFactory();
            try
            {
                Save(updateFactory, custom_actions);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, updateFactory);
            }
        }
        /// <summary>
        /// Handles the SQL exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // Error number 50000 is what SQL Server gives a RAISERROR with a message string; the
            // State then picks the kind of failure.
            if (ex.Number == 50000)
            {
                string[] errorMessageArray;
                switch (ex.State)
                {
                    case 1:
                        // State 1 expects a message of the form "parameter:text"; the first part
                        // is mapped to a property name and the second becomes the validation
                        // message. A message without a colon makes the index below throw
                        // IndexOutOfRangeException instead.
                        errorMessageArray = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(
                        mapper.MapDbParameterToBusinessEntityProperty(errorMessageArray[0]), errorMessageArray[1], ex);
                    case 2:
                        // State 2 reports a concurrency conflict from the stored procedure.
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            // Any other number or state, and also falling out of the switch, ends as a generic
            // repository failure, so this method never returns normally.
            throw new RepositoryFailureException(ex);
        }
    }
}
