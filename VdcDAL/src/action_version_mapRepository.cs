using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace VdcDAL
{
	/// <summary>
	/// Represents a repository for managing the persistence
	/// of a action_version_map's defaults and business rules.
	/// </summary>
	public class action_version_mapRepository : Repository<action_version_map>
	{
		private string databaseName;

		#region Constructors
		/// <summary>
		/// Constructs a <see cref="action_version_mapRepository" /> for the given database.
		/// </summary>
		public action_version_mapRepository(string databaseName)
			: base(databaseName)
		{
			this.databaseName = databaseName;
		}
		#endregion

		#region IRepository Members

        /// <summary>
        /// Selects all available <see cref="action_version_map" /> instances.
        /// </summary>
        /// <returns>A <see cref="System.Collections.Generic.List&lt;T&gt; " /> containing instances of type <see cref="action_version_map" />.</returns>
		#region Index support methods
		public List<action_version_map> GetAllFromaction_version_map()
		{
			// The factory is created before the try block so the catch can use it as the name
			// mapper.
			ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromaction_version_mapSelectionFactory();
			try
			{
				NullableIdentity nullableIdentity = new NullableIdentity();

				return this.Find<NullableIdentity>(selectionFactory, new GetAllFromaction_version_mapFactory(), nullableIdentity);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}
			// This is reached only if HandleSqlException returns, and it never does, because it
			// always throws.
			return new List<action_version_map>();
		}
		#endregion

		public action_version_map Getaction_version_mapByaction_type(int action_type)
		{
			ISelectionFactory<int> selectionFactory = new Getaction_version_mapByaction_typeSelectionFactory();
			try
			{
				return this.FindOne<int>(selectionFactory, new Getaction_version_mapByaction_typeFactory(), action_type);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}
			// This is likewise reached only if HandleSqlException returns; it never does.
			return new action_version_map();
		}

		/// <summary>
		/// Persists a <see cref="action_version_map" /> with respect to its
		/// <see cref="DataProvider.BusinessEntity.RowState" /> within the
		/// associated business transaction if one exists.
		/// </summary>
		/// <param name="action_version_map">
		/// A <see cref="action_version_map" /> whose transition
		/// state is used to commit the entity to the enclosing
		/// <see cref="BusinessTransaction" /> if one exists.
		/// </param>
		public void Add(action_version_map action_version_map)
		{
			action_version_mapBaseFactory domainObjectFactory = new action_version_mapBaseFactory();

			try
			{
				this.Add(domainObjectFactory, action_version_map);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, domainObjectFactory);
			}
		}

		/// <summary>
		/// Removes a <see cref="action_version_map" /> from the repository
		/// with respect to its
		/// <see cref="DataProvider.BusinessEntity.RowState" /> within the
		/// associated business transaction if one exists.
		/// </summary>
		/// <param name="action_type">
		/// An integer representing the 
		/// action_type of the object to be removed.
		/// </param>
		public void Remove(int action_type)
		{
			IDeleteFactory<int> deleteFactory = new action_version_mapBaseFactory();

			try
			{
				this.Remove<int>(deleteFactory, action_type);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, deleteFactory);
			}
		}
		#endregion


		#region Private Methods

		/// <summary>
		/// Turns a SqlException into a repository exception; this method always throws.
		/// </summary>
		private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
		{
			// 50000 is the SQL Server error number for RAISERROR with a message text; the state
			// value sets the exception type.
			if (ex.Number == 50000)
			{
				string[] message;

				switch (ex.State)
				{
					case 1:
						// State 1 expects the message as "parameter:text", for example "name:Name
						// already used", which gives the parameter "name" and the text "Name
						// already used". A message with no colon makes message[1] throw
						// IndexOutOfRangeException.
						message = ex.Errors[0].Message.Split(':');
						throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(message[0]), message[1], ex);

					case 2:
						throw new ConcurrencyViolationException(ex.Message, ex);
				}
			}
            // All other errors, including number 50000 with a state other than 1 or 2, become a
            // general repository failure.
            throw new RepositoryFailureException(ex);
		}
		#endregion
	}

}
