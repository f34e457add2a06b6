/*
 * Gives the program typed access to tag data stored through stored procedures. Each retrieval
 * method pairs a selection factory, which builds the command from its key, with a domain object
 * factory, which reads each row into tags, and passes both to the inherited Find or FindOne. Add,
 * Remove and Save do the same with insert, delete and update factories. Every method catches only
 * SqlException and passes it, with its factory as the name mapper, to HandleSqlException; every
 * path there ends in a throw. Any other exception type goes straight to the caller.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    public class tagsRepository : Repository<tags>
    {
        /// <summary>
        /// Holds the same name that the constructor also passes to the base class.
        /// </summary>
        private string databaseName;

        public tagsRepository(string databaseName) : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        #region Retrieval Methods
        /// <summary>
        /// A fresh NullableIdentity stands for "no key", because the selection factory's type still
        /// needs a value to pass.
        /// </summary>
        public List<tags> GetAllFromtags()
		{
			ISelectionFactory<NullableIdentity> selectionFactory =
				new GetAllFromtagsSelectionFactory();

			try
			{
				NullableIdentity nullableIdentity = new NullableIdentity();

				return Find<NullableIdentity>(selectionFactory, new GetAllFromtagsFactory(), nullableIdentity);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        /// <summary>
        /// Looks up a single tag by its integer id through FindOne instead of Find.
        /// </summary>
        public tags GettagsBytag_id(int tag_id)
		{
			ISelectionFactory<int> selectionFactory =
				new GettagsBytag_idSelectionFactory();

			try
			{
				return FindOne<int>(selectionFactory, new GettagsBytag_idFactory(), tag_id);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new tags();
		}
        
        /// <summary>
        /// Uses GettagsBytag_nameFactory, the one row reader here that also fills description.
        /// </summary>
        public tags GettagsBytag_name(string tag_name)
		{
			ISelectionFactory<string> selectionFactory =
				new GettagsBytag_nameSelectionFactory();

			try
			{
				return FindOne<string>(selectionFactory, new GettagsBytag_nameFactory(), tag_name);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new tags();
		}
        
        /// <summary>
        /// group_ids is one string handed on unparsed; any list splitting happens after this
        /// method.
        /// </summary>
        public List<tags> GetTagsByUserGroupId(string group_ids)
		{
			ISelectionFactory<string> selectionFactory =
				new GetTagsByUserGroupIdSelectionFactory();

			try
			{
				return Find<string>(selectionFactory, new GetTagsByUserGroupIdFactory(), group_ids);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        /// <summary>
        /// user_ids is passed as one unparsed string, like the other id-list lookups.
        /// </summary>
        public List<tags> GetTagsByUserId(string user_ids)
		{
			ISelectionFactory<string> selectionFactory =
				new GetTagsByUserIdSelectionFactory();

			try
			{
				return Find<string>(selectionFactory, new GetTagsByUserIdFactory(), user_ids);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        /// <summary>
        /// Rows are built with GetTagsByUserIdFactory, so this procedure's result must expose every
        /// column that factory reads.
        /// </summary>
        public List<tags> GetTagsByAdElementId(string adElementId)
		{
			ISelectionFactory<string> selectionFactory =
				new GetTagsByAdElementIdSelectionFactory();

			try
			{
				return Find<string>(selectionFactory, new GetTagsByUserIdFactory(), adElementId);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        /// <summary>
        /// The selection factory takes a single key, so id and tagId are wrapped together in one
        /// identity object before the call.
        /// </summary>
        public List<tags> GettagsByAdElementAndTagType(Guid id, int tagId)
		{
			ISelectionFactory<GettagsByAdElementAndTagTypeIdentity> selectionFactory =
				new GettagsByAdElementAndTagTypeSelectionFactory();

			try
			{
				GettagsByAdElementAndTagTypeIdentity gettagsByAdElementAndTagTypeIdentity = new GettagsByAdElementAndTagTypeIdentity(id, tagId);

				return Find<GettagsByAdElementAndTagTypeIdentity>(selectionFactory, new GettagsByAdElementAndTagTypeFactory(), gettagsByAdElementAndTagTypeIdentity);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        public List<tags> GetTagsByVdsId(string vds_ids)
		{
			ISelectionFactory<string> selectionFactory =
				new GetTagsByVdsIdSelectionFactory();

			try
			{
				return Find<string>(selectionFactory, new GetTagsByVdsIdFactory(), vds_ids);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        public List<tags> GetTagsByVmId(string vm_ids)
		{
			ISelectionFactory<string> selectionFactory =
				new GetTagsByVmIdSelectionFactory();

			try
			{
				return Find<string>(selectionFactory, new GetTagsByVmIdFactory(), vm_ids);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        /// <summary>
        /// The permission Guid is the whole key; the result can hold several tags.
        /// </summary>
        public List<tags> GettagsByPermissionId(Guid permission_id)
		{
			ISelectionFactory<Guid> selectionFactory =
				new GettagsByPermissionIdSelectionFactory();

			try
			{
				return Find<Guid>(selectionFactory, new GettagsByPermissionIdFactory(), permission_id);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        /// <summary>
        /// Returns the tags whose parent is the given integer id.
        /// </summary>
        public List<tags> GettagsByparent_id(int parent_id)
		{
			ISelectionFactory<int> selectionFactory =
				new GettagsByparent_idSelectionFactory();

			try
			{
				return Find<int>(selectionFactory, new GettagsByparent_idFactory(), parent_id);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        /// <summary>
        /// GetUserGroupTagsByTagIdsFactory reads the same five columns by name as the other tag
        /// readers, in a different order.
        /// </summary>
        public List<tags> GetUserGroupTagsByTagIds(string tag_ids)
		{
			ISelectionFactory<string> selectionFactory =
				new GetUserGroupTagsByTagIdsSelectionFactory();

			try
			{
				return Find<string>(selectionFactory, new GetUserGroupTagsByTagIdsFactory(), tag_ids);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        /// <summary>
        /// The tag id list goes into the single tag_ids string parameter of
        /// dbo.GetUserTagsByTagIds.
        /// </summary>
        public List<tags> GetUserTagsByTagIds(string tag_ids)
		{
			ISelectionFactory<string> selectionFactory =
				new GetUserTagsByTagIdsSelectionFactory();

			try
			{
				return Find<string>(selectionFactory, new GetUserTagsByTagIdsFactory(), tag_ids);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        public List<tags> GetVmTagsByTagId(string tag_ids)
		{
			ISelectionFactory<string> selectionFactory =
				new GetVmTagsByTagIdSelectionFactory();

			try
			{
				return Find<string>(selectionFactory, new GetVmTagsByTagIdFactory(), tag_ids);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        /// <summary>
        /// Each row is read by GetVdsTagsByTagIdsFactory, which copies five columns and skips
        /// nulls.
        /// </summary>
        public List<tags> GetVdsTagsByTagIds(string tag_ids)
		{
			ISelectionFactory<string> selectionFactory =
				new GetVdsTagsByTagIdsSelectionFactory();

			try
			{
				return Find<string>(selectionFactory, new GetVdsTagsByTagIdsFactory(), tag_ids);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        /// <summary>
        /// vm_pool_ids is a single string, passed through unchanged like the other id-list keys.
        /// </summary>
        public List<tags> GetTagsByVmpoolId(string vm_pool_ids)
		{
			ISelectionFactory<string> selectionFactory =
				new GetTagsByVmpoolIdSelectionFactory();

			try
			{
				return Find<string>(selectionFactory, new GetTagsByVmpoolIdFactory(), vm_pool_ids);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, selectionFactory);
			}

			return new List<tags>();
		}
        
        #endregion

        #region Modification Methods
        /// <summary>
        /// The insert factory also serves as the name mapper, so validation errors are reported
        /// under the entity's property names.
        /// </summary>
        public void Add(tags tags)
		{
			IInsertFactory<tags> insertFactory = new tagsInsertFactory();

			try
			{
				Add(insertFactory, tags);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, insertFactory);
			}
		}

        /// <summary>
        /// The delete is keyed by the integer tag_id alone.
        /// </summary>
        public void Remove(int tag_id)
		{
			IDeleteFactory<int> deleteFactory = new tagsDeleteFactory();

			try
			{
				Remove<int>(deleteFactory, tag_id);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, deleteFactory);
			}
		}

        /// <summary>
        /// On a concurrency error, HandleSqlException throws ConcurrencyViolationException, which
        /// carries the original exception.
        /// </summary>
        public void Save(tags tags)
		{
			IUpdateFactory<tags> updateFactory = new tagsUpdateFactory();

			try
			{
				Save(updateFactory, tags);
			}
			catch (System.Data.SqlClient.SqlException sqlException)
			{
				HandleSqlException(sqlException, updateFactory);
			}
		}
        #endregion
        
        /// <summary>
		/// If there is specification of violation in the exception, construct and throw an appropriate exception,
		/// otherwise throw a failure exception.
		/// </summary>
		private void HandleSqlException(System.Data.SqlClient.SqlException ex,
												IDbToBusinessEntityNameMapper mapper)
		{
			// Only error number 50000, which SQL Server gives to RAISERROR calls made with message
			// text, is checked for the codes below; any other number goes straight to
			// RepositoryFailureException.
			if (ex.Number == 50000)
			{
				string[] parameterNameAndErrorToken;

				// SqlException.State is a byte, so the ErrorCodes values are cast to byte to
				// compare with it.
				switch (ex.State)
				{
					case (byte)SQLServer.ErrorCodes.ValidationError:
						// The first error's message is split on every colon: "tag_name:Duplicate"
						// gives [tag_name, Duplicate], and "tag_name:a:b" keeps only "a" as the
						// token. The message must contain at least one colon for index 1 to exist,
						// and the mappers shown throw ArgumentException for a parameter name they
						// do not know.
						parameterNameAndErrorToken = ex.Errors[0].Message.Split(new char[] { ':' });
						throw new RepositoryValidationException(
							mapper.MapDbParameterToBusinessEntityProperty(parameterNameAndErrorToken[0]),
							parameterNameAndErrorToken[1],
							ex
						);
					case (byte)SQLServer.ErrorCodes.ConcurrencyViolationError:
						// The original exception is kept as the inner exception so the server
						// details are not lost.
						throw new ConcurrencyViolationException(
							ex.Message,
							ex
						);
					// An unrecognised state drops out of the switch to the general failure below.
					default:
						break;
				}
			}

			// Reached for any other error number or unmatched state, so every path through this
			// method throws.
			throw new RepositoryFailureException(ex);
		}
	}
}
