/*
 * Reads and writes tags_vds_map records, which are pairs of tag_id and vds_id, through the generic
 * Repository base. Each public method builds the selection, insert or delete factory it needs and
 * calls the matching base method. Any SqlException goes, together with that factory, to
 * HandleSqlException, which always throws and turns it into a validation, concurrency or general
 * repository exception. The factory also serves as the mapper that turns a database name from the
 * error into a property name.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using VdcCommon;
using VdcCommon.Interfaces;
using VdcDAL.DbBroker.Generic;
using System.Xml.Serialization;

namespace VdcDAL
{
	///<summary>
	/// Creates instances used to retrieve and persist business entities.
	///</summary>
	public class tags_vds_mapRepository : Repository<tags_vds_map>
	{
		private string databaseName;

		public tags_vds_mapRepository(string databaseName)
			: base(databaseName)
		{
			this.databaseName = databaseName;
		}

		public List<tags_vds_map> GetAllFromtags_vds_map()
		{
			// Declared before the try block so the catch block can pass it to HandleSqlException
			// as the name mapper.
			ISelectionFactory<NullableIdentity> factory = new GetAllFromtags_vds_mapSelectionFactory();
			try
			{
				NullableIdentity identity = new NullableIdentity();
				return Find<NullableIdentity>(factory, new GetAllFromtags_vds_mapFactory(), identity);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, factory);
			}
			// Never reached at run time, since every path through HandleSqlException throws; the
			// compiler still requires a return.
			return new List<tags_vds_map>();
		}

		public List<tags_vds_map> Gettags_vds_mapByTagName(string tag_name)
		{
			ISelectionFactory<string> factory = new Gettags_vds_mapByTagNameSelectionFactory();
			try
			{
				return Find<string>(factory, new Gettags_vds_mapByTagNameFactory(), tag_name);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, factory);
			}
			return new List<tags_vds_map>();
		}

		public tags_vds_map GetTagVdsBytagIdAndByVdsId(int tag_id, int vds_id)
		{
			ISelectionFactory<GetTagVdsBytagIdAndByVdsIdIdentity> factory = new GetTagVdsBytagIdAndByVdsIdSelectionFactory();
			try
            {
                GetTagVdsBytagIdAndByVdsIdIdentity identity = new GetTagVdsBytagIdAndByVdsIdIdentity(tag_id, vds_id);
				return FindOne<GetTagVdsBytagIdAndByVdsIdIdentity>(factory, new GetTagVdsBytagIdAndByVdsIdFactory(), identity);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, factory);
			}
			return new tags_vds_map();
		}

		public void Add(tags_vds_map tags_vds_map)
		{
			tags_vds_mapInsertFactory factory = new tags_vds_mapInsertFactory();
			try
			{
				Add(factory, tags_vds_map);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, factory);
			}
		}

		public void Remove(int tag_id, int vds_id)
		{
			IDeleteFactory<Deletetags_vds_mapIdentity> factory = new tags_vds_mapDeleteFactory();
			try
			{
				Deletetags_vds_mapIdentity identity = new Deletetags_vds_mapIdentity(tag_id, vds_id);
				Remove<Deletetags_vds_mapIdentity>(factory, identity);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, factory);
			}
		}

        /// <summary>
        /// Only error number 50000 is inspected. With state 1 the first error's message must
        /// contain a colon: for "tag_id:bad value", "tag_id" goes through the mapper and "bad
        /// value" becomes the message, and any text after a second colon is dropped. A name the
        /// mapper rejects raises its ArgumentException instead. State 2 becomes a concurrency
        /// violation. Any other number or state ends in RepositoryFailureException.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                string[] parsedStr;
                switch (ex.State)
                {
                    case 1: // business exception
                        parsedStr = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(parsedStr[0]), parsedStr[1], ex);
                    case 2: // optimistic concurrency issue
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }
}
