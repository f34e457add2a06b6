/*
 * Serves the tags-to-user-group mapping table, adding a typed method for each query and command on
 * top of Repository<tags_user_group_map>. Each method builds its factory and identity, calls the
 * base Find, FindOne, Add or Remove, and sends any SqlException to HandleSqlException. That helper
 * always throws, so SQL failures reach callers as repository exceptions.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using VdcUtils;

namespace VdcDAL
{
	public class tags_user_group_mapRepository : Repository<tags_user_group_map>
	{
		#region Private Properties

		private string databaseName;

		#endregion

		#region Ctor

		public tags_user_group_mapRepository(string databaseName)
			: base(databaseName)
		{
			this.databaseName = databaseName;
		}

		#endregion

		#region Select Queries

		public List<tags_user_group_map> GetAllFromtags_user_group_map()
		{
			// The factory is declared before the try so the catch block can pass it to
			// HandleSqlException for name mapping.
			ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromtags_user_group_mapSelectionFactory();

			try
			{
				// This query takes no key; a NullableIdentity instance fills the identity argument
				// of Find.
				NullableIdentity identity = new NullableIdentity();

				return this.Find<NullableIdentity>(
					selectionFactory,
					new GetAllFromtags_user_group_mapFactory(),
					identity);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}

			// HandleSqlException throws on every path, so this return exists only because the
			// compiler requires each path to return a value.
			return new List<tags_user_group_map>();
		}

		public List<tags_user_group_map> Gettags_user_group_mapByTagName(System.String tag_name)
		{
			ISelectionFactory<System.String> selectionFactory = new Gettags_user_group_mapByTagNameSelectionFactory();

			try
			{
				return this.Find<System.String>(selectionFactory, new Gettags_user_group_mapByTagNameFactory(), tag_name);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}

			return new List<tags_user_group_map>();
		}

		public tags_user_group_map GetTagUserGroupByGroupIdAndByTagId(System.Guid group_id, System.Int32 tag_id)
		{
			ISelectionFactory<GetTagUserGroupByGroupIdAndByTagIdIdentity> selectionFactory = new GetTagUserGroupByGroupIdAndByTagIdSelectionFactory();

			try
			{
				GetTagUserGroupByGroupIdAndByTagIdIdentity identity = new GetTagUserGroupByGroupIdAndByTagIdIdentity(group_id, tag_id);
				// FindOne yields default(tags_user_group_map) when no row matches the group and
				// tag pair.
				return this.FindOne<GetTagUserGroupByGroupIdAndByTagIdIdentity>(selectionFactory, new GetTagUserGroupByGroupIdAndByTagIdFactory(), identity);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}

			// As with the list queries, HandleSqlException always throws, so this return is never
			// reached.
			return new tags_user_group_map();
		}

		#endregion

		#region Commands

		public void Add(tags_user_group_map tags_user_group_map)
		{
			tags_user_group_mapInsertFactory insertFactory = new tags_user_group_mapInsertFactory();

			try
			{
				// With two arguments this call resolves to the base Repository.Add, not to this
				// one-argument overload.
				Add(insertFactory, tags_user_group_map);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, insertFactory);
			}
		}

		public void Remove(System.Guid group_id, System.Int32 tag_id)
		{
			IDeleteFactory<Deletetags_user_group_mapIdentity> deleteFactory = new tags_user_group_mapDeleteFactory();

			try
			{
				// The composite key of group_id and tag_id is wrapped in one identity object,
				// because Remove takes a single identity argument.
				Deletetags_user_group_mapIdentity identityObj = new Deletetags_user_group_mapIdentity(group_id, tag_id);

				Remove<Deletetags_user_group_mapIdentity>(deleteFactory, identityObj);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, deleteFactory);
			}
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Converts a SqlException into a repository exception and never returns normally.
		/// </summary>
		private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
		{
			// Only user-raised errors are examined further, and their State byte selects the
			// exception; any other number or state falls through to RepositoryFailureException.
			if (ex.Number == (int)SQLServer.ErrorCodes.SqlUserRaisedError)
			{
				switch (ex.State)
				{
					case (byte)SQLServer.ErrorCodes.ValidationError:
						// The first error's message is taken as "parameter:text". For example
						// "tag_id:must be positive" gives property "tag_id" and message "must be
						// positive". An unrecognised parameter name makes the mapper throw
						// ArgumentException instead.
						string[] splittedMessage = ex.Errors[0].Message.Split(':');
						throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splittedMessage[0]), splittedMessage[1], ex);

					case (byte)SQLServer.ErrorCodes.ConcurrencyViolationError:
						throw new ConcurrencyViolationException(ex.Message, ex);
				}
			}

			throw new RepositoryFailureException(ex);
		}

		#endregion
	}
}
