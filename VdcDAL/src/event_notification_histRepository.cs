/*
 * Reads all event_notification_hist rows, inserts new ones and deletes them by Guid id through the
 * generic Repository base. Each call builds its factory and runs the inherited operation. Any
 * SqlException is handed, together with the factory acting as a name mapper, to
 * HandleSqlException, which always throws.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
namespace VdcDAL
{
    // Repository for event_notification_hist

    public class event_notification_histRepository : Repository<event_notification_hist>
    {
        private string databaseName;

        public event_notification_histRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        public List<event_notification_hist> GetAllFromevent_notification_hist()
        {
            ISelectionFactory<NullableIdentity> factory = new GetAllFromevent_notification_histSelectionFactory();

            try
            {
                // No key is needed for the full listing, so an empty NullableIdentity fills Find's
                // typed argument.
                NullableIdentity ignore = new NullableIdentity();
                return this.Find(factory, new GetAllFromevent_notification_histFactory(), ignore);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            // Not reached in practice, because HandleSqlException throws on every branch.
            return new List<event_notification_hist>();
        }

        public void Add(event_notification_hist event_notification_hist)
        {
            event_notification_histInsertFactory factory = new event_notification_histInsertFactory();

            try
            {
                Add(factory, event_notification_hist);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        public void Remove(Guid id)
        {
            IDeleteFactory<Guid> factory = new event_notification_histDeleteFactory();

            try
            {
                Remove(factory, id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }
        /// <summary>
        /// A RAISERROR with text reports number 50000. State 1 gives 'parameter:message': for
        /// example, 'id:unknown' becomes a validation error on the property the mapper returns for
        /// id, with message 'unknown'. State 2 gives a concurrency violation, and every other case
        /// throws RepositoryFailureException wrapping the original.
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
