/*
 * Builds the dbo.Insertevent_subscriber command from an event_subscriber, sending five of its
 * fields as input parameters, and maps each parameter name to the matching property. SetNewID
 * belongs to the insert contract but does nothing here, so no value is read back into the object
 * after the insert.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class event_subscriberInsertFactory : IInsertFactory<event_subscriber>, IDbToBusinessEntityNameMapper
    {
        #region IInsertFactory<event_subscriber> Members

        /// <summary>
        /// The event_subscriber must not be null, since each of its fields is read to fill a
        /// parameter.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, event_subscriber event_subscriber)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Insertevent_subscriber");
            db.AddInParameter(dbCommand, "event_up_name", DbType.String, event_subscriber.event_up_name);
            // method_id is the only Int32 parameter and subscriber_id the only Guid; the other
            // three are sent as strings.
            db.AddInParameter(dbCommand, "method_id", DbType.Int32, event_subscriber.method_id);
            db.AddInParameter(dbCommand, "method_address", DbType.String, event_subscriber.method_address);
            db.AddInParameter(dbCommand, "subscriber_id", DbType.Guid, event_subscriber.subscriber_id);
            // tag_name is sent as a parameter, and the mapper below maps it to its property.
            db.AddInParameter(dbCommand, "tag_name", DbType.String, event_subscriber.tag_name);

            return dbCommand;
        }

        /// <summary>
        /// The database and command are not used, and event_subscriber is left unchanged.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, event_subscriber event_subscriber)
        {
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                // Each case returns its input unchanged, so parameter and property names are the
                // same.
                case "event_up_name": return "event_up_name";
                case "method_id": return "method_id";
                case "method_address": return "method_address";
                case "subscriber_id": return "subscriber_id";
                case "tag_name": return "tag_name";
                // Every name not listed above ends here.
                default: throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            
            }
        }

        #endregion
    }
}
