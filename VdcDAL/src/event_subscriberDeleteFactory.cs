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
    /// Factory class for deleting an event_subscriber object in the applicable backing store.
    /// </summary>
    internal class event_subscriberDeleteFactory : IDeleteFactory<Deleteevent_subscriberIdentity >
    {
        /// <summary>
        /// Constructs the delete command for the supplied event_subscriber identity object.
        /// </summary>
        /// <param name="db">Database object to interact with datastore.</param>
        /// <param name="deleteevent_subscriberIdentity">Identity object for which the command will be constructed.</param>
        /// <returns>A DbCommand object constructed for the supplied identity object.</returns>
        public DbCommand ConstructDeleteCommand(Database db, Deleteevent_subscriberIdentity deleteevent_subscriberIdentity)
        {
            // All four key columns are passed, so the delete matches a single subscription rather
            // than every subscription of the subscriber.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Deleteevent_subscriber");
            // A null event_up_name or tag_name is passed as null with no check here.
            db.AddInParameter(dbCommand, "event_up_name",System.Data.DbType.String, deleteevent_subscriberIdentity.event_up_name);
            db.AddInParameter(dbCommand, "method_id",System.Data.DbType.Int32, deleteevent_subscriberIdentity.Method_id);
            db.AddInParameter(dbCommand, "subscriber_id",System.Data.DbType.Guid, deleteevent_subscriberIdentity.Subscriber_id);
            db.AddInParameter(dbCommand, "tag_name",System.Data.DbType.String, deleteevent_subscriberIdentity.tag_name);
            return dbCommand;
        }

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
                case "event_up_name":
                    return "event_up_name";
                case "method_id":
                    return "method_id";
                case "subscriber_id":
                    return "subscriber_id";
                case "tag_name":
                    return "tag_name";
            }
            // Only the four parameters bound above are recognised; any other name throws.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
