/*
 * Reads event_notification_methods rows through the base Repository, either all of them or those
 * matching a method_id or a method_type. Each method pairs a selection factory, which builds the
 * stored-procedure command, with a row factory, passes both to Find, and routes a SqlException to
 * HandleSqlException with the selection factory as the name mapper. HandleSqlException throws on
 * every path, so failures never reach the empty-list returns.
 */
using System;
using System.Collections.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Repository class for the "event_notification_methods" table
    /// </summary>
    /// <example>
    /// <code>
    /// 
    ///  event_notification_methodsRepository event_notification_methodsRepository = new event_notification_methodsRepository(databaseName);
    ///  List<![CDATA[<event_notification_methods>]]> event_notification_methodss = event_notification_methodsRepository.GetAllFromevent_notification_methods();
    ///  foreach (event_notification_methods event_notification_methods in event_notification_methodss)
    ///  {
    ///      // ... access event_notification_methods properties ...
    ///  }
    ///
    /// </code>
    /// </example>
	public class event_notification_methodsRepository : Repository<event_notification_methods> 
    {
        /// <summary>
        /// Copy of the name also handed to the base constructor.
        /// </summary>
        private string databaseName;
        public event_notification_methodsRepository(string databaseName): base(databaseName)
        {
            this.databaseName = databaseName;
        }

        // wrapper for the get all method
        public List<event_notification_methods> GetAllFromevent_notification_methods()
        {
            // Declared outside the try so the catch can pass it on as the mapper.
            ISelectionFactory<NullableIdentity> factory = new GetAllFromevent_notification_methodsSelectionFactory();
            try
            {
                // The get-all call has no arguments; this empty identity fills Find's parameter
                // slot.
                NullableIdentity parameter = new NullableIdentity();
                return Find(factory, new GetAllFromevent_notification_methodsFactory(), parameter);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<event_notification_methods>();
        }

        // wrapper for implicit selection method 'getevent_notification_methodsBymethod_id'
        public List<event_notification_methods> Getevent_notification_methodsBymethod_id(int method_id)
        {
            ISelectionFactory<int> factory = new Getevent_notification_methodsBymethod_idSelectionFactory();
            try
            {
                // Returns a list even for a single id, since the lookup goes through Find rather
                // than FindOne.
                return Find(factory, new Getevent_notification_methodsBymethod_idFactory(), method_id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<event_notification_methods>();
        }

        // wrapper for implicit selection method 'getevent_notification_methodsBymethod_type'
        public List<event_notification_methods> Getevent_notification_methodsBymethod_type(string method_type)
        {
            ISelectionFactory<string> factory = new Getevent_notification_methodsBymethod_typeSelectionFactory();
            try
            {
                // method_type is passed as a string; the row factory parses the stored text back
                // into the enumeration ignoring case.
                return Find(factory, new Getevent_notification_methodsBymethod_typeFactory(), method_type);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new List<event_notification_methods>();
        }


        #region Private Methods
        
        private void HandleSqlException(System.Data.SqlClient.SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // Only number 50000 with state 1 or 2 gets a specific exception; everything else
            // becomes RepositoryFailureException wrapping ex.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // State 1 expects "name:text"; "method_id:out of range" gives the mapper
                        // "method_id" and the message "out of range". With no colon, index 1
                        // throws IndexOutOfRangeException.
                        string[] splitErrorMessage1 = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splitErrorMessage1[0]), splitErrorMessage1[1], ex);
                        case 2:
                        // State 2 reports a concurrency violation using the full exception
                        // message.
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }

       #endregion
    }

} 
