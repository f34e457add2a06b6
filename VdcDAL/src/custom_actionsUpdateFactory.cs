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
    /// Factory class for updating existing custom_actions objects in the applicable database
    /// </summary>
    internal class custom_actionsUpdateFactory
        : IUpdateFactory<custom_actions>
    {
        #region IUpdateFactory Members
        /// <summary>
        /// Constructs the update command for the supplied custom_actions object.
        /// </summary>
        /// <param name="db">Database object to interact with datastore.</param>
        /// <param name="custom_actions">The custom_actions object for which the command will be constructed.</param>
        /// <returns>A DbCommand object constructed for the supplied custom_actions object and storage context.</returns>
        public DbCommand ConstructUpdateCommand(Database db, custom_actions custom_actions)
        {
            // action_id and tab are always sent, while null strings are left out entirely.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Updatecustom_actions");
            db.AddInParameter(dbCommand, "action_id", DbType.Int32, custom_actions.action_id);
            // A null name is not sent as a NULL parameter; it is omitted, so the procedure must
            // give a default for that parameter or the call fails.
            if(custom_actions.action_name != null) db.AddInParameter(dbCommand, "action_name", DbType.String, custom_actions.action_name);
            if (custom_actions.path != null) db.AddInParameter(dbCommand, "path", DbType.String, custom_actions.path);
            // tab is a value type and is always bound, even when it is zero.
            db.AddInParameter(dbCommand, "tab", DbType.Int32, custom_actions.tab);
            if (custom_actions.description != null) db.AddInParameter(dbCommand, "description", DbType.String, custom_actions.description);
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
                case "action_id":
                    return "action_id";
                case "action_name":
                    return "action_name";
                case "path":
                    return "path";
                case "tab":
                    return "tab";
                case "description":
                    return "description";
            }
            // Only the five bound parameters are recognised; any other name throws.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
