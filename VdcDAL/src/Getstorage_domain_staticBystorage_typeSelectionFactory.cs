/*
 * Builds the dbo.Getstorage_domain_staticBystorage_type stored-procedure call and maps a parameter
 * name from a database error back to its property name. The Int32 argument is sent under the name
 * storage_pool_type.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Getstorage_domain_staticBystorage_typeSelectionFactory : ISelectionFactory<System.Int32>, IDbToBusinessEntityNameMapper
    {

        #region ISelectionFactory<System.Int32> Members

        public DbCommand ConstructSelectCommand(Database db, System.Int32 storage_pool_type)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getstorage_domain_staticBystorage_type");
            // The parameter is named storage_pool_type, and the mapper below must use the same
            // string to recognise it in an error message.
            db.AddInParameter(dbCommand, "storage_pool_type", DbType.Int32, storage_pool_type);
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "storage_pool_type":
                    return "storage_pool_type";
                default:
                    // Only "storage_pool_type" maps; any other name throws ArgumentException with
                    // that name as ParamName.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
