/*
 * Turns the current row of a data reader into a bookmarks object with name, value and id. Each
 * column is located by name and copied only when not null, so null columns leave the property at
 * its default.
 */
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;


namespace VdcDAL
{
	 internal class GetBookmarkBybookmark_idFactory : IDomainObjectFactory<bookmarks>
	{
		public bookmarks Construct(IDataReader reader)
		{
			bookmarks bookmarks = new bookmarks();
			int bookmark_nameIndex = reader.GetOrdinal("bookmark_name");
			if (!reader.IsDBNull(bookmark_nameIndex))
			{
				bookmarks.bookmark_name = reader.GetString(bookmark_nameIndex);
			}
			int bookmark_valueIndex = reader.GetOrdinal("bookmark_value");
			if (!reader.IsDBNull(bookmark_valueIndex))
			{
				bookmarks.bookmark_value = reader.GetString(bookmark_valueIndex);
			}
			int bookmark_idIndex = reader.GetOrdinal("bookmark_id");
			if (!reader.IsDBNull(bookmark_idIndex))
			{
				// A non-null bookmark_id is read as a 32-bit integer, so the column must hold an
				// int.
				bookmarks.bookmark_id = reader.GetInt32(bookmark_idIndex);
			}
			return bookmarks;
		}
	}
}
