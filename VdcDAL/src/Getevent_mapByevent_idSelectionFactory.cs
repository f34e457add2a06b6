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
    /// Factory class for selecting event maps by event id.
    /// </summary>
    internal class Getevent_mapByevent_idSelectionFactory
        : ISelectionFactory<int>
    {
        #region ISelectionFactory Members
        /// <summary>
        /// Constructs the select command for the supplied event id.
        /// </summary>
        /// <param name="db">Database object to interact with datastore.</param>
        /// <param name="event_id">The event id for which the command will be constructed.</param>
        /// <returns></returns>
        public DbCommand ConstructSelectCommand(Database db, int event_id)
        {
            // The procedure called is GetEventMapById, with event_id passed as a 32-bit integer.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetEventMapById");
            db.AddInParameter(dbCommand, "event_id", DbType.Int32, event_id);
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
                case "event_id":
                    return "event_id";
            }
            // Only event_id is mapped; any other name throws.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
