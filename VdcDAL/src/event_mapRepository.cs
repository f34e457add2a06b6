using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Repository for event_map objects.
    /// </summary>
    public class event_mapRepository : Repository<event_map>
    {
        /// <summary>
        /// Kept alongside the base class's own copy; the base still needs it passed through the
        /// constructor.
        /// </summary>
        private string databaseName;
        /// <summary>
        /// Initializes a new instance of the Repository class for event_map objects.
        /// </summary>
        /// <param name="databaseName">DataBase Name for the intended RDBMS</param>
        public event_mapRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }
                
		/// <summary>
        /// Gets all event_map objects from the database.
		/// </summary>
		/// <returns>A collection containing all event_map objects from the datasource.  If no objects exist the collection will be empty.</returns>
		public List<event_map> GetAllFromevent_map()
		{
            // The factory is created before the try block so HandleSqlException can use it to map
            // parameter names.
            ISelectionFactory<NullableIdentity> objectSelectFactory = new GetAllFromevent_mapSelectionFactory();

			try
            {
				NullableIdentity identityObj = new NullableIdentity();
				return Find<NullableIdentity>(objectSelectFactory, new GetAllFromevent_mapFactory(), identityObj);
			}
			catch (SqlException ex)
			{
                // HandleSqlException always throws, so the return after it is reached only if that
                // changes.
                HandleSqlException(ex, objectSelectFactory);
			}
			// Not reached while HandleSqlException always throws; an empty list is returned only
			// if that changes.
			return new List<event_map>();
		}

		/// <summary>
        /// Gets all event_map objects from the backing store with the supplied event name.
		/// </summary>
		/// <remarks>
        /// Uses the Getevent_mapByevent_nameSelectionFactory to construct the appropriate command
        /// and the Getevent_mapByevent_nameFactory to construct event_map objects from the rows returned.
		/// </remarks>
		/// <param name="event_name">The event name identifying the event_map objects to be returned.</param>
		/// <returns>A collection containing all of the objects of type event_map that match the supplied event name.</returns>
		public List<event_map> Getevent_mapByevent_name(string event_name)
		{
            // Created outside the try block so the catch can pass it to HandleSqlException.
            ISelectionFactory<string> objectSelectFactory = new Getevent_mapByevent_nameSelectionFactory();

			try
			{
                return Find<string>(objectSelectFactory, new Getevent_mapByevent_nameFactory(), event_name);
			}
			catch (SqlException ex)
			{
                // Always throws, translating the SqlException into a repository exception.
                HandleSqlException(ex, objectSelectFactory);
			}
			return new List<event_map>();
		}

		#region private methods

		/// <summary>
		/// Translates SQLException objects into VdcDAL.DbBroker.Generic.RepositoryException objects and throws.
		/// </summary>
		/// <param name="ex">The source exception being classified.</param>
		/// <param name="mapper">Maps database parameter names to business entity property names.</param>
		private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
		{
			//Error number 50000 is raised by the stored procedures.
			if (ex.Number == 50000)
			{
				// The state number picks the category; any other state falls through to
				// RepositoryFailureException.
				switch (ex.State)
				{
					case 1: //ConstraintViolation			PRIMARY KEY constraint			Validation
						// Expects a message of the form "parameter:text"; without a colon,
						// splitMessage[1] throws IndexOutOfRangeException, and an unmapped name
						// throws ArgumentException.
						string[] splitMessage = ex.Errors[0].Message.Split(':');
						throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splitMessage[0]), splitMessage[1], ex);
					case 2: //ConcurrencyViolation			AUD										Concurrency
						// The original exception is kept as the inner exception.
						throw new ConcurrencyViolationException(ex.Message, ex);
				}
			}
			// Reached for every error not handled above, including number 50000 with other states.
			throw new RepositoryFailureException(ex);
		}

		#endregion

	}
}
