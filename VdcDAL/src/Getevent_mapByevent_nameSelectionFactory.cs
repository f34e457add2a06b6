/*
 * Builds the command that looks up an event map by event name. The stored procedure is
 * dbo.GetEventMapByName, whose name differs from the class name. The command has one String
 * parameter, and the mapper sends that parameter name back for error reporting.
 */
namespace VdcDAL
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using VdcDAL.DbBroker.Generic;

    internal class Getevent_mapByevent_nameSelectionFactory : ISelectionFactory<string>
    {
        #region ISelectionFactory<string> Members

        public DbCommand ConstructSelectCommand(Database db, string event_name)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetEventMapByName");


            // The parameter name event_name must match the procedure's parameter, and it is also
            // the only name the mapper below accepts.
            db.AddInParameter(cmd, "event_name", DbType.String, event_name);

            return cmd;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                // Maps "event_name" to itself. Any other name, null included, falls to the default
                // branch and throws ArgumentException naming dbParameter.
                case "event_name":
                    return "event_name";

                default:
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName),
                        dbParameter);
            }
        }

        #endregion
    }
}
