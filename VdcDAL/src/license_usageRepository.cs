using System;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
	#region license_usageRepository
	/// <summary>
    /// Provides methods for manipulating the license_usage entity.
    /// </summary>
	public class license_usageRepository : Repository<license_usage>
	{
		private string databaseName;
	
		/// <summary>
        /// Constructs a new instance of the license_usageRepository class 
        /// using the database represented by the provided database name.
        /// Calls the base class for this repository specifying the database name.
        /// </summary>
        /// <param name="databaseName">The name of the database to use.</param>
		public license_usageRepository(string databaseName) : base(databaseName)
		{
			this.databaseName = databaseName;
		}

		/// <summary>
		/// Adds the provided license_usage to the database.
		/// </summary>
		/// <param name="license_usage">The license_usage to add.</param>
		public void Add(license_usage license_usage)
		{
			// The insert factory also acts as the name mapper used when a validation error is
			// raised.
			license_usageInsertFactory insertFactory = new license_usageInsertFactory();
	        try
	        {
	            Add(insertFactory, license_usage);
	        }
	        catch (System.Data.SqlClient.SqlException ex)
	        {
	            HandleSqlException(ex, insertFactory);
	        }
		}
	
		/// <summary>
		/// Error number 50000 is the user-raised code and is split by State: 1 is validation, 2 is
		/// concurrency, and others are failures. Any other error number becomes a
		/// RepositoryFailureException.
		/// </summary>
		private void HandleSqlException(System.Data.SqlClient.SqlException ex, IDbToBusinessEntityNameMapper mapper)
		{
			if (ex.Number == 50000) // user defined error state number
			{
				switch (ex.State)
	        	{
	            	case 1: // validation error
	            	{
	            		// Expects a "parameter:text" message; a message with no colon fails at
	            		// msg[1] with an index error.
	            		string[] msg = ex.Errors[0].Message.Split(':');
	                	throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(msg[0]), msg[1], ex);
	            	}
	            	case 2: // concurrency violation
	                {
	                	throw new ConcurrencyViolationException(ex.Message, ex);
	            	}
	            	default:
	                	throw new RepositoryFailureException(ex);
	        	}
	    	}
	    	// if not a user thrown exception then wrap and rethrow all
	        throw new RepositoryFailureException(ex);
		}
	}
#endregion
}
