/*
 * Builds the dbo.Getstorage_server_connectionsByStorageType command with the storage type as an
 * Int32 parameter and maps that parameter name for error reporting.
 */
using System;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class Getstorage_server_connectionsByStorageTypeSelectionFactory : ISelectionFactory<int>,  IDbToBusinessEntityNameMapper
    {
         #region ISelectionFactory Members

        /// <summary>
        /// The type arrives as a plain int and is sent unchanged; no check limits it to known
        /// storage types.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, int storage_type)
        {
            DbCommand cmd = null;

            cmd = db.GetStoredProcCommand("dbo.Getstorage_server_connectionsByStorageType");  
            db.AddInParameter(cmd, "storage_type", DbType.Int32, storage_type);

            return cmd;

        }

         #endregion

         #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // "storage_type" maps to itself; any other name throws ArgumentException.
            switch (dbParameter)
            {
                case "storage_type":
                    return "storage_type";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
} 
