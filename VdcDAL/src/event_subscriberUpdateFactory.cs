/*
 * Builds the dbo.Updateevent_subscriber stored procedure command from an event_subscriber, and
 * translates the procedure's parameter names back to entity property names for error reporting, so
 * a validation error raised against old_method_id is reported as method_id. The command is
 * returned without being run.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs stored procedure commands to update a event_subscriber entity
    /// </summary>
    internal class event_subscriberUpdateFactory : IUpdateFactory<event_subscriber>, IDbToBusinessEntityNameMapper
    {
        #region IUpdateFactory<event_subscriber> Members

        public DbCommand ConstructUpdateCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, event_subscriber event_subscriber)
        {
            DbCommand new_updateCommand = null;
            new_updateCommand = db.GetStoredProcCommand("dbo.Updateevent_subscriber");
            // The entity's current method_id is sent under the name old_method_id; the mapper
            // below relies on that name to point errors at method_id.
            db.AddInParameter(new_updateCommand, "old_method_id", System.Data.DbType.Int32, event_subscriber.method_id);
            db.AddInParameter(new_updateCommand, "subscriber_id", System.Data.DbType.Guid, event_subscriber.subscriber_id);
            db.AddInParameter(new_updateCommand, "event_up_name", System.Data.DbType.String, event_subscriber.event_up_name);
            return new_updateCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            string businessEntityProperty = "";
            // Three names are known: "old_method_id" maps to "method_id", while "subscriber_id"
            // and "event_up_name" map to themselves; anything else throws ArgumentException.
            switch (dbParameter)
            {
                case "old_method_id":
                    businessEntityProperty = "method_id";
                    break;
                case "subscriber_id":
                    businessEntityProperty = "subscriber_id";
                    break;
                case "event_up_name":
                    businessEntityProperty = "event_up_name";
                    break;
                default:
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
            }
            return businessEntityProperty;
        }

        #endregion
	}
}
