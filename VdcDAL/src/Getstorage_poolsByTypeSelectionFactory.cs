using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql.Configuration;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Factory class for selecting storage pools by their storage pool type.
    /// </summary>
    internal class Getstorage_poolsByTypeSelectionFactory
        : ISelectionFactory<int>
    {
        #region ISelectionFactory Members
        /// <summary>
        /// Constructs the select command for the supplied storage pool type.
        /// </summary>
        /// <param name="db">Database object to interact with datastore.</param>
        /// <param name="storage_pool_type">The storage pool type for which the command will be constructed.</param>
        /// <returns></returns>
        public DbCommand ConstructSelectCommand(Database db, int storage_pool_type)
        {
            // The procedure name must match the database exactly, including the schema prefix.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getstorage_poolsByType");
            // The parameter name is the one that MapDbParameterToBusinessEntityProperty
            // recognises, so validation errors raised for it can be mapped back.
            db.AddInParameter(dbCommand, "storage_pool_type", DbType.Int32, storage_pool_type);
            return dbCommand;
        }
        #endregion

        /// <summary>
        /// Translates domain object (DTO) parameter names to business entity
        /// property names
        /// </summary>
        /// <param name="dbParameter">DTO parameter name</param>
        /// <returns>business entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "storage_pool_type":
                    return "storage_pool_type";
            }
            // Any name other than storage_pool_type ends here, so adding a parameter to the
            // command also needs a new case in the switch.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
