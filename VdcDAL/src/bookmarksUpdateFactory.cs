/*
 * Builds the dbo.UpdateBookmark command for a bookmark. The name and value are bound together only
 * when the name is not null, and the integer bookmark_id is always bound. The name mapper
 * translates the bookmark_name and bookmark_id parameter names to same-named properties and throws
 * ArgumentException for any other name.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class bookmarksUpdateFactory : IUpdateFactory<bookmarks>, IDbToBusinessEntityNameMapper
    {
    #region IUpdateFactory<bookmarks> Members

    public DbCommand ConstructUpdateCommand(Database db, bookmarks bookmarks)
    {
      DbCommand dbc = db.GetStoredProcCommand("dbo.UpdateBookmark");
      // A null name leaves both the name and value parameters off the command; a non-null name
      // sends the value too, even when the value is null.
      if (bookmarks.bookmark_name != null) {
        db.AddInParameter(dbc, "bookmark_name", DbType.String, bookmarks.bookmark_name);
        db.AddInParameter(dbc, "bookmark_value", DbType.String, bookmarks.bookmark_value);
      }
      db.AddInParameter(dbc, "bookmark_id", DbType.Int32, bookmarks.bookmark_id);

      return dbc;
    }

    #endregion

    #region IDbToBusinessEntityNameMapper Members

    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
      switch (dbParameter)
      {
        case "bookmark_name":
          return "bookmark_name";
        case "bookmark_id":
          return "bookmark_id";
        default:
          throw new ArgumentException(String.Format(
            CultureInfo.CurrentCulture,
            GenericResources.InvalidParameterName), dbParameter);
      }
    }

    #endregion
    }
}
