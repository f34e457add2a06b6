/*
 * Builds the insert command for a bookmark and maps the procedure's parameter names back to
 * bookmark properties.
 */
namespace VdcDAL {
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using VdcDAL.DbBroker.Generic;

    #region Insert Factory Class

    /// <summary>
    /// A <see cref="IInsertFactory{T}"/> class for the INSERT command of <see cref="bookmarks"/>.
    /// </summary>
    internal class bookmarksInsertFactory : IInsertFactory<bookmarks>, IDbToBusinessEntityNameMapper {

        /// <summary>
        /// Each value is added only when not null, so a null name or value sends no parameter of
        /// that name.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, bookmarks bookmarks) {
            DbCommand cmd  = db.GetStoredProcCommand("dbo.InsertBookmark");
            
            if (bookmarks.bookmark_name != null) {
                db.AddInParameter(cmd, "bookmark_name", DbType.String, bookmarks.bookmark_name);
            }
            if (bookmarks.bookmark_value != null) {
                db.AddInParameter(cmd, "bookmark_value", DbType.String, bookmarks.bookmark_value);
            }
 
            return cmd;
        }

        /// <summary>
        /// Left empty, so nothing is read back from the command and the object is not changed after
        /// the insert.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, bookmarks bookmarks) {
        }

        /// <summary>
        /// Knows only the two parameters the insert can send; any other name raises
        /// ArgumentException carrying that name.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter) {
            switch(dbParameter) {
                case "bookmark_name" :
                    return "bookmark_name";

                case "bookmark_value" :
                    return "bookmark_value";

                default :
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

    #endregion
}
