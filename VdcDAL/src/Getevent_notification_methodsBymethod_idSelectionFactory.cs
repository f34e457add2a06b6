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
    /// Factory class for selecting event notification methods by method id.
    /// </summary>
    internal class Getevent_notification_methodsBymethod_idSelectionFactory
        : ISelectionFactory<int>
    {
        #region ISelectionFactory Members
        /// <summary>
        /// Constructs the select command for the supplied method id.
        /// </summary>
        /// <param name="db">Database object to interact with datastore.</param>
        /// <param name="method_id">The method id for which the command will be constructed.</param>
        /// <returns></returns>
        public DbCommand ConstructSelectCommand(Database db, int method_id)
        {
            // The class name speaks of event notification methods by method id, while the
            // procedure called is GetEventNotificationMethodById.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetEventNotificationMethodById");
            db.AddInParameter(dbCommand, "method_id", DbType.Int32, method_id);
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
                case "method_id":
                    return "method_id";
            }
            // Only method_id is mapped; any other name throws.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
