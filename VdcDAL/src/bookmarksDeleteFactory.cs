/*
 * Builds the dbo.DeleteBookmark stored procedure command for one bookmark, identified by an Int32
 * bookmark_id, and maps that parameter name to the property of the same name.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;



namespace VdcDAL
{
    /// <summary>
    /// Factory class used to delete bookmarks entity from the database
    /// </summary>
    internal class bookmarksDeleteFactory : IDeleteFactory<int>, IDbToBusinessEntityNameMapper
    {
        #region IDeleteFactory Members

        /// <summary>
        /// Only the command is built here; it is not run, so nothing is deleted until the caller
        /// executes it.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, int bookmark_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.DeleteBookmark");
            db.AddInParameter(dbCommand, "bookmark_id", DbType.Int32, bookmark_id);


            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "bookmark_id": return "bookmark_id";
                // Names other than bookmark_id throw an ArgumentException.
                default: throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
