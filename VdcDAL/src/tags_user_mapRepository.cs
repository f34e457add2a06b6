/*
 * Provides tags_user_map data access through three reads and two writes. The reads return all
 * rows, the rows for a tag name, or one row for a tag id and user id pair; the writes add and
 * remove. Every method delegates to the base Repository with a factory that builds the stored
 * procedure command, and the reads add a second factory that turns result rows into objects. A
 * SqlException from any of them is handed, with the command factory as name mapper, to
 * HandleSqlException, which throws a repository exception in its place.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
namespace VdcDAL
{
	public class tags_user_mapRepository : Repository<tags_user_map>
	{
		private string databaseName;

		public tags_user_mapRepository(string databaseName) : base(databaseName)
		{
			this.databaseName = databaseName;
		}
		public List<tags_user_map> GetAllFromtags_user_map()
		{
			ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromtags_user_mapSelectionFactory();

			try
			{
				// The all-rows query takes no parameters; an empty NullableIdentity only fills the
				// identity argument that Find requires.
				NullableIdentity nullableIdentity = new NullableIdentity();
				return base.Find<NullableIdentity>(selectionFactory, new GetAllFromtags_user_mapFactory(), nullableIdentity);
			}
			catch (SqlException ex1)
			{
				HandleSqlException(ex1, selectionFactory);
			}
			return new List<tags_user_map>();
		}
		public List<tags_user_map> Gettags_user_mapByTagName(string tag_name)
		{
			ISelectionFactory<string> selectionFactory = new Gettags_user_mapByTagNameSelectionFactory();

			try
			{
				return base.Find<string>(selectionFactory, new Gettags_user_mapByTagNameFactory(), tag_name);
			}
			catch (SqlException ex1)
			{
				HandleSqlException(ex1, selectionFactory);
			}
			return new List<tags_user_map>();
		}
		public tags_user_map GetTagUserByTagIdAndByuserId(int tag_id, System.Guid user_id)
		{
			ISelectionFactory<GetTagUserByTagIdAndByuserIdIdentity> selectionFactory = new GetTagUserByTagIdAndByuserIdSelectionFactory();

			try
			{
				// The two keys travel as one identity object because the selection factory takes a
				// single argument.
				GetTagUserByTagIdAndByuserIdIdentity getTagUserByTagIdAndByuserIdIdentity = new GetTagUserByTagIdAndByuserIdIdentity(tag_id, user_id);
				return base.FindOne<GetTagUserByTagIdAndByuserIdIdentity>(selectionFactory, new GetTagUserByTagIdAndByuserIdFactory(), getTagUserByTagIdAndByuserIdIdentity);
			}
			catch (SqlException ex1)
			{
				HandleSqlException(ex1, selectionFactory);
			}
			return new tags_user_map();
		}
		public void Add(tags_user_map tags_user_map)
		{
			IInsertFactory<tags_user_map> insertFactory = new tags_user_mapInsertFactory();
			try
			{
				base.Add(insertFactory, tags_user_map);
			}
			catch (SqlException ex1)
			{
				HandleSqlException(ex1, insertFactory);
			}
		}
		public void Remove(int tag_id, System.Guid user_id)
		{
			IDeleteFactory<Deletetags_user_mapIdentity> deleteFactory = new tags_user_mapDeleteFactory();
			try
			{
				// As with the lookup, the tag id and user id are packed into one identity object
				// for the single-argument delete factory.
				Deletetags_user_mapIdentity deletetags_user_mapIdentity = new Deletetags_user_mapIdentity(tag_id, user_id);
				base.Remove<Deletetags_user_mapIdentity>(deleteFactory, deletetags_user_mapIdentity);
			}
			catch (SqlException ex1)
			{
				HandleSqlException(ex1, deleteFactory);
			}
		}
		/// <summary>
		/// Error 50000, SQL Server's number for RAISERROR with an ad hoc message, is sorted by
		/// State. State 1 splits the first message at colons. With the delete mapper, "tag_id:not
		/// found" becomes a RepositoryValidationException for tag_id with the text "not found". Any
		/// text after a second colon is dropped. State 2 becomes a ConcurrencyViolationException.
		/// Every other error becomes a RepositoryFailureException.
		/// </summary>
		private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
		{
			if (ex.Number == 50000)
			{
				string[] sqlexceptionerrorinfo_messagesplit;
				switch (ex.State)
				{
					case 1:
						sqlexceptionerrorinfo_messagesplit = ex.Errors[0].Message.Split(':');
						throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(sqlexceptionerrorinfo_messagesplit[0]), sqlexceptionerrorinfo_messagesplit[1], ex);
					case 2:
						throw new ConcurrencyViolationException(ex.Message, ex);
				}
			}
			throw new RepositoryFailureException(ex);
		}
	}
}
