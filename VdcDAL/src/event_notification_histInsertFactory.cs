using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for executing Insertevent_notification_hist stored procedure
    /// </summary>
    internal class event_notification_histInsertFactory : IInsertFactory<event_notification_hist>
    {
        #region IInsertFactory<event_notification_hist> Members

        /// <summary>
        /// Constructs a Insertevent_notification_hist command
        /// </summary>
        /// <param name="event_notification_hist"></param>
        /// <returns>DbCommand representing the InsertBatch call</returns>
        public DbCommand ConstructInsertCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, event_notification_hist event_notification_hist)
        {
            // Parameters are added by name, so their order does not matter.
            DbCommand insertCommand = db.GetStoredProcCommand("dbo.Insertevent_notification_hist");







            db.AddInParameter(insertCommand, "audit_log_id", DbType.Int64, event_notification_hist.audit_log_id);



            db.AddInParameter(insertCommand, "event_name", DbType.String, event_notification_hist.event_name);



            db.AddInParameter(insertCommand, "method_type", DbType.String, event_notification_hist.method_type);



            db.AddInParameter(insertCommand, "reason", DbType.String, event_notification_hist.reason);



            // sent_at is sent as DbType.DateTime.
            db.AddInParameter(insertCommand, "sent_at", DbType.DateTime, event_notification_hist.sent_at);



            // status is sent as a single byte, so the procedure receives a value in the range 0 to
            // 255.
            db.AddInParameter(insertCommand, "status", DbType.Byte, Convert.ToByte(event_notification_hist.status));



            db.AddInParameter(insertCommand, "subscriber_id", DbType.Guid, event_notification_hist.subscriber_id);



            return insertCommand;
        }

        /// <summary>
        /// Invokes the ConstructInsertCommand method and sets the calculated identity value, if applicable
        /// </summary>
        /// <param name="db">the Database object used to retrieve values of [out] parameters used for setting the identity value</param>
        /// <param name="command">the DbCommand object  for</param>
        /// <param name="event_notification_hist">Business entity from which values are read and used as parameter values for the insert command</param>
        /// <returns>void</returns>
        public void SetNewID(Microsoft.Practices.EnterpriseLibrary.Data.Database db, DbCommand command, event_notification_hist event_notification_hist)
        {


        }

        /// <summary>
        /// Maps a DB parameter name to business entity class name for
        /// Insertevent_notification_hist stored procedure
        /// </summary>
        /// <param name="dbParameter">DB parameter name</param>
        /// <returns>Business entity parameter name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Maps a parameter name from a validation error back to the entity property; names not
            // listed raise ArgumentException.
            switch (dbParameter)
            {

                case "audit_log_id":
                    return "audit_log_id";

                case "event_name":
                    return "event_name";

                case "method_id":
                    return "method_id";

                case "reason":
                    return "reason";

                case "sent_at":
                    return "sent_at";

                case "status":
                    return "status";

                case "subscriber_id":
                    return "subscriber_id";

                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                                                              GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
// END class event_notification_histInsertFactory
}
