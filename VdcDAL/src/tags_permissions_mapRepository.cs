using System;
using System.Collections.Generic;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
	#region tags_permissions_mapRepository
	/// <summary>
    /// Provides methods for manipulating the tags_permissions_map entity.
    /// </summary>
	public class tags_permissions_mapRepository : Repository<tags_permissions_map>
	{
		private string databaseName;
	
		/// <summary>
        /// Constructs a new instance of the tags_permissions_mapRepository class 
        /// using the database represented by the provided database name.
        /// Calls the base class for this repository specifying the database name.
        /// </summary>
        /// <param name="databaseName">The name of the database to use.</param>
		public tags_permissions_mapRepository(string databaseName) : base(databaseName)
		{
			this.databaseName = databaseName;
		}

		/// <summary>
		/// Gets all tags_permissions_maps.
		/// </summary>
		/// <returns>A list of tags_permissions_maps.</returns>
		public List<tags_permissions_map> GetAllFromtags_permissions_map()
		{
			// The empty NullableIdentity stands for a call that takes no parameters.
			ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromtags_permissions_mapSelectionFactory();

	        try
	        {
	            NullableIdentity nullableIdentity = new NullableIdentity();
	            return Find<NullableIdentity>(selectionFactory, new GetAllFromtags_permissions_mapFactory(), nullableIdentity);
	        }
	        catch (System.Data.SqlClient.SqlException ex)
	        {
	            HandleSqlException(ex, selectionFactory);            
	        }
	        // Reached only when HandleSqlException returns without throwing, which its shown paths
	        // never do.
	        return new List<tags_permissions_map>();
		}
		/// <summary>
		/// Gets a tags_permissions_map using the specified permission_id and tag_id.
		/// </summary>
		/// <param name="permission_id">The permission_id.</param>
		/// <param name="tag_id">The tag_id.</param>
		/// <returns>A tags_permissions_map.</returns>
		public tags_permissions_map Gettags_permissions_mapBypermission_idAndBytag_id(System.Guid permission_id, System.Int32 tag_id)
		{
			ISelectionFactory<Gettags_permissions_mapBypermission_idAndBytag_idIdentity> selectionFactory = new Gettags_permissions_mapBypermission_idAndBytag_idSelectionFactory();

	        try
	        {
	            Gettags_permissions_mapBypermission_idAndBytag_idIdentity gettags_permissions_mapBypermission_idAndBytag_idIdentity = new Gettags_permissions_mapBypermission_idAndBytag_idIdentity(permission_id, tag_id);
	            // FindOne returns a single mapped entity; the blank object below is just a
	            // fallback the compiler needs after the catch.
	            return FindOne<Gettags_permissions_mapBypermission_idAndBytag_idIdentity>(selectionFactory, new Gettags_permissions_mapBypermission_idAndBytag_idFactory(), gettags_permissions_mapBypermission_idAndBytag_idIdentity);
	        }
	        catch (System.Data.SqlClient.SqlException ex)
	        {
	            HandleSqlException(ex, selectionFactory);            
	        }
	        return new tags_permissions_map();
		}
		/// <summary>
		/// Gets a tags_permissions_map using the specified permission_id.
		/// </summary>
		/// <param name="permission_id">The permission_id.</param>
		/// <returns>A list of tags_permissions_maps.</returns>
		public List<tags_permissions_map> Gettags_permissions_mapBypermission_id(System.Guid permission_id)
		{
			ISelectionFactory<System.Guid> selectionFactory = new Gettags_permissions_mapBypermission_idSelectionFactory();

	        try
	        {
	            return Find<System.Guid>(selectionFactory, new Gettags_permissions_mapBypermission_idFactory(), permission_id);
	        }
	        catch (System.Data.SqlClient.SqlException ex)
	        {
	            HandleSqlException(ex, selectionFactory);            
	        }
	        return new List<tags_permissions_map>();
		}
		/// <summary>
		/// Gets a tags_permissions_map using the specified tag_id.
		/// </summary>
		/// <param name="tag_id">The tag_id.</param>
		/// <returns>A list of tags_permissions_maps.</returns>
		public List<tags_permissions_map> Gettags_permissions_mapBytag_id(System.Int32 tag_id)
		{
			ISelectionFactory<System.Int32> selectionFactory = new Gettags_permissions_mapBytag_idSelectionFactory();

	        try
	        {
	            return Find<System.Int32>(selectionFactory, new Gettags_permissions_mapBytag_idFactory(), tag_id);
	        }
	        catch (System.Data.SqlClient.SqlException ex)
	        {
	            HandleSqlException(ex, selectionFactory);            
	        }
	        return new List<tags_permissions_map>();
		}

		/// <summary>
		/// Adds the provided tags_permissions_map to the database.
		/// </summary>
		/// <param name="tags_permissions_map">The tags_permissions_map to add.</param>
		public void Add(tags_permissions_map tags_permissions_map)
		{
			tags_permissions_mapInsertFactory insertFactory = new tags_permissions_mapInsertFactory();
	        try
	        {
	            Add(insertFactory, tags_permissions_map);
	        }
	        catch (System.Data.SqlClient.SqlException ex)
	        {
	            HandleSqlException(ex, insertFactory);
	        }
		}
		/// <summary>
		/// Removes a tags_permissions_map using the specified permission_id and tag_id.
		/// </summary>
		/// <param name="permission_id">The permission_id.</param>
		/// <param name="tag_id">The tag_id.</param>
		public void Remove(System.Guid permission_id, System.Int32 tag_id)
		{
			// The composite key is wrapped in one identity object because Remove takes a single
			// identity value.
			IDeleteFactory<Deletetags_permissions_mapIdentity> deleteFactory = new tags_permissions_mapDeleteFactory();
        	try
        	{
            	Deletetags_permissions_mapIdentity deletetags_permissions_mapIdentity = new Deletetags_permissions_mapIdentity(permission_id, tag_id);
            	Remove<Deletetags_permissions_mapIdentity>(deleteFactory, deletetags_permissions_mapIdentity);
        	}
        	catch (System.Data.SqlClient.SqlException ex)
        	{
        	    HandleSqlException(ex, deleteFactory);            
        	}
		}
	
		/// <summary>
		/// Turns SQL errors into repository exceptions. Only error number 50000, the code used for
		/// user-raised errors, is split by State: 1 means validation, 2 means concurrency, and
		/// anything else is treated as a general failure.
		/// </summary>
		private void HandleSqlException(System.Data.SqlClient.SqlException ex, IDbToBusinessEntityNameMapper mapper)
		{
			if (ex.Number == 50000) // user defined error state number
			{
				switch (ex.State)
	        	{
	            	case 1: // validation error
	            	{
	            		// Validation messages must look like "parameter:text", for example
	            		// "tag_id:must be positive" gives property "tag_id" and text "must be
	            		// positive". A message with no colon makes msg[1] throw
	            		// IndexOutOfRangeException.
	            		string[] msg = ex.Errors[0].Message.Split(':');
	                	// The parameter name must be known to the mapper, or ArgumentException is
	                	// thrown in place of the validation exception.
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
