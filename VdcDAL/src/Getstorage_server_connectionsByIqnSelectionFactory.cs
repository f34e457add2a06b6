/*
 * Prepares the dbo.Getstorage_server_connectionsByIqn command with a single string iqn input, and
 * maps iqn to a property of the same name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Getstorage_server_connectionsByIqnSelectionFactory : ISelectionFactory<String>, IDbToBusinessEntityNameMapper
    {
           #region ISelectionFactory<String> Members

        public DbCommand ConstructSelectCommand(Database db, String iqn)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getstorage_server_connectionsByIqn");
            // iqn is sent as DbType.String, the Unicode string type, and the value is passed as
            // given, with no trimming or case change.
            db.AddInParameter(dbCommand, "iqn", DbType.String, iqn);
            return dbCommand;
        }
         #endregion

        #region IDbToBusinessEntityNameMapper Members
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "iqn": return "iqn";
                // Unknown names throw ArgumentException.
                default: throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion

    }
}
