using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VdcDAL.DbBroker.Generic;
using System.Data.SqlClient;
using System.Transactions;

namespace VdcDAL
{
    /// <summary>
    /// Generated database repository class for event_subscriber business entity 
    /// </summary>
    public class event_subscriberRepository : Repository<event_subscriber>
    {
        /// <summary>
        /// The connection name is also passed to the base Repository.
        /// </summary>
        private string databaseName;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="databaseName">Corresponds to the <connectionStrings> name in the .config file from where connection string will be read</param>
        public event_subscriberRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        /// <summary>
        /// Retreives all from event_subscriber as a collection
        /// </summary>
        public List<event_subscriber> GetAllFromevent_subscriber()
        {
            // The factory is created outside the try so HandleSqlException can use it to map
            // parameter names.
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromevent_subscriberSelectionFactory();
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();

                return Find(selectionFactory, new GetAllFromevent_subscriberFactory(), nullableIdentity);
            }
            catch (SqlException ex)
            {
                // HandleSqlException always throws, so the following return is never reached; it
                // exists only so that every path returns a value.
                HandleSqlException(ex, selectionFactory);
                // This return is never reached, as described above.
                return new List<event_subscriber>();
            }
        }

        /// <summary>
        /// Retreives event_subscriber as a collection
        /// </summary>
        /// <param name="subscriber_id">parameter</param>
        public List<event_subscriber> Getevent_subscribersBySubscriberId(System.Guid subscriber_id)
        {
            ISelectionFactory<System.Guid> selectionFactory = new Getevent_subscriberBysubscriber_idSelectionFactory();
            try
            {

                // Returns every row for this subscriber; an unknown id gives an empty list.
                return Find(selectionFactory, new Getevent_subscriberBysubscriber_idFactory(), subscriber_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
                return new List<event_subscriber>();
            }
        }

        /// <summary>
        /// Inserts a new row into event_subscriber table
        /// </summary>
        /// <param name="event_subscriber">See the <b>event_subscriber</b> class for the description of the accepted parameters</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "baseScope",
            Justification = "Dispose is called in the private CompleteSave method.")]
        public void Add(event_subscriber event_subscriber)
        {
            event_subscriberInsertFactory insertFactory = new event_subscriberInsertFactory();
            try
            {

                // A database validation error raised here comes back as
                // RepositoryValidationException naming the entity property.
                Add(insertFactory, event_subscriber);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, insertFactory);
            }
        }

        /// <summary>
        /// Deletes a row from event_subscriber table
        /// </summary>
        /// <param name="event_up_name">Corresponds to database parameter: @event_up_name, Data type: System.String</param>
        /// <param name="method_id">Corresponds to database parameter: @method_id, Data type: System.Int32</param>
        /// <param name="subscriber_id">Corresponds to database parameter: @subscriber_id, Data type: System.Guid</param>
        /// <param name="tag_name">Corresponds to database parameter: @tag_name, Data type: System.String</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "baseScope",
            Justification = "Dispose is called in the private CompleteSave method.")]
        public void Remove(
            System.String event_up_name,
            System.Int32 method_id,
            System.Guid subscriber_id,
            System.String tag_name)
        {
            IDeleteFactory<Deleteevent_subscriberIdentity> deleteFactory = new event_subscriberDeleteFactory();
            try
            {

                // All four values together identify the row to delete.
                Deleteevent_subscriberIdentity identity = new Deleteevent_subscriberIdentity(event_up_name, method_id, subscriber_id, tag_name);
                Remove(deleteFactory, identity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, deleteFactory);
            }
        }

        /// <summary>
        /// Updates a row in the event_subscriber table
        /// </summary>
        /// <param name="event_subscriber">See the <b>event_subscriber</b> class for the description of the accepted parameters</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "baseScope",
            Justification = "Dispose is called in the private CompleteSave method.")]
        public void Save(event_subscriber event_subscriber)
        {
            event_subscriberUpdateFactory updateFactory = new event_subscriberUpdateFactory();
            try
            {

                // A state 2 error from the procedure surfaces as ConcurrencyViolationException.
                Save(updateFactory, event_subscriber);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, updateFactory);
            }
        }

        #region Private Methods

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "ex cannot be null in the current context.")]
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // 50000 is the SQL Server error number for RAISERROR with a message text, so only
            // errors raised by the procedures get special handling.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    // State 1 marks a validation error whose message has the form
                    // "parameter:text"; for example, "tag_name:too long" splits into "tag_name"
                    // and "too long".
                    case 1:
                        string[] words = ex.Errors[0].Message.Split(':');
                        // Only the text between the first and second colons becomes the message.
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(words[0]),
                                                                words[1], ex);
                    case 2:
                        // State 2 marks a concurrency conflict.
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            // All other SQL errors, including 50000 with any other state, are wrapped as a general
            // failure, so this method never returns normally.
            throw new RepositoryFailureException(ex);
        }

        #endregion
    }
// END class event_subscriberRepository
}
