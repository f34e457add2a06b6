/*
 * Builds a bookmarks object from the current reader row, copying the integer id and the name and
 * value strings. Each column is found by name, and a column holding DBNull leaves the matching
 * member as the new object starts instead of setting it.
 */
using System.Text;
using System.Data;

namespace VdcDAL
{
    internal class GetAllFromBookmarksFactory : IDomainObjectFactory<bookmarks>
    {
    #region IDomainObjectFactory<bookmarks> Members

    public bookmarks Construct(System.Data.IDataReader reader)
    {
        bookmarks businessEntity = new bookmarks();
        int ord;
        ord = reader.GetOrdinal("bookmark_id");
        if (!reader.IsDBNull(ord)) {
          businessEntity.bookmark_id = reader.GetInt32(ord);
        }
        ord = reader.GetOrdinal("bookmark_name");
        if (!reader.IsDBNull(ord)) {
          businessEntity.bookmark_name = reader.GetString(ord);
        }
        ord = reader.GetOrdinal("bookmark_value");
        if (!reader.IsDBNull(ord)) {
          businessEntity.bookmark_value = reader.GetString(ord);
        }

        return businessEntity;
    }

    #endregion
    }
}
