/*
 * Offers a single read of every event_subscriber_notification_methods row via the base Repository:
 * a selection factory builds the command, a row factory maps each row, and Find runs them. A
 * SqlException goes to HandleSqlException, which always throws, so the empty list after the catch
 * is never returned.
 */
using System;
using System.Collections.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Repository class for the "event_subscriber_notification_methods" table
    /// </summary>
    /// <example>
    /// <code>
    /// 
    ///  event_subscriber_notification_methodsRepository event_subscriber_notification_methodsRepository = new event_subscriber_notification_methodsRepository(databaseName);
    ///  List<![CDATA[<event_subscriber_notification_methods>]]> event_subscriber_notification_methodss = event_subscriber_notification_methodsRepository.GetAllFromevent_subscriber_notification_methods();
    ///  foreach (event_subscriber_notification_methods event_subscriber_notification_methods in event_subscriber_notification_methodss)
    ///  {
    ///      // ... access event_subscriber_notification_methods properties ...
    ///  }
    ///
    /// </code>
    /// </example>
	public class event_subscriber_notification_methodsRepository : Repository<event_subscriber_notification_methods> 
    {
        /// <summary>
        /// Stored copy of the name passed to the base constructor.
        /// </summary>
        private string databaseName;
        public event_subscriber_notification_methodsRepository(string databaseName): base(databaseName)
        {
            this.databaseName = databaseName;
        }

        // wrapper for the get all method
        public List<event_subscriber_notification_methods> GetAllFromevent_subscriber_notification_methods()
        {
            // Kept outside the try so the catch can give it to HandleSqlException as the mapper.
            ISelectionFactory<NullableIdentity> factory = new GetAllFromevent_subscriber_notification_methodsSelectionFactory();
            try
            {
                // Empty identity required by Find's signature; the procedure takes no arguments.
                NullableIdentity parameter = new NullableIdentity();
                return Find(factory, new GetAllFromevent_subscriber_notification_methodsFactory(), parameter);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<event_subscriber_notification_methods>();
        }
        
        #region Private Methods
            
        private void HandleSqlException(System.Data.SqlClient.SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // Errors with another number, or number 50000 with a state other than 1 or 2, fall
            // through to RepositoryFailureException.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // For state 1 the first message is split at colons; piece 0 is the
                        // database name passed to the mapper and piece 1 becomes the validation
                        // text, so "x:y" gives name "x" and text "y".
                        string[] splitErrorMessage1 = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splitErrorMessage1[0]), splitErrorMessage1[1], ex);
                        case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }

       #endregion
    }

} 
