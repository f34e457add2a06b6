/*
 * Turns the reader's current row into a bookmarks object, reading bookmark_name and bookmark_value
 * as strings and bookmark_id as an Int32. Each column is looked up by name and copied only when it
 * is not DB null. With no matching row, Construct is never called.
 */
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace VdcDAL
{
    internal class GetBookmarkBybookmark_nameFactory : IDomainObjectFactory<bookmarks>
    {


        #region IDomainObjectFactory<bookmarks> Members

        public bookmarks Construct(IDataReader reader)
        {
            bookmarks retVal = new bookmarks();
            int bookmark_nameColumn = reader.GetOrdinal("bookmark_name");
            if (!reader.IsDBNull(bookmark_nameColumn))
            {
                retVal.bookmark_name = reader.GetString(bookmark_nameColumn);
            }
            int bookmark_valueColumn = reader.GetOrdinal("bookmark_value");
            if (!reader.IsDBNull(bookmark_valueColumn))
            {
                retVal.bookmark_value = reader.GetString(bookmark_valueColumn);
            }
            int bookmark_idColumn = reader.GetOrdinal("bookmark_id");
            if (!reader.IsDBNull(bookmark_idColumn))
            {
                retVal.bookmark_id = reader.GetInt32(bookmark_idColumn);
            }

            return retVal;
        }

        #endregion
    }
}
