/*
 * Holds two pieces used to delete rows through stored procedures.
 * event_notification_histDeleteFactory builds the delete command for an event_notification_hist
 * row by its Guid id and maps that one parameter name back to a property.
 * Deleteevent_subscriberIdentity carries the four values that together pick out an
 * event_subscriber row.
 */
namespace VdcDAL {
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using VdcDAL.DbBroker.Generic;

    #region Delete DB to Business Entity Deletion Factory

    /// <summary>
    /// A <see cref="IDeleteFactory{T}"/> class for the DELETE command of <see cref="event_notification_hist"/>.
    /// </summary>
    internal class event_notification_histDeleteFactory : IDeleteFactory<Guid>, IDbToBusinessEntityNameMapper {

        /// <summary>
        /// Returns the command without running it, and the id is sent as given, with no check
        /// against Guid.Empty.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, Guid id) {
            DbCommand cmd  = db.GetStoredProcCommand("dbo.Deleteevent_notification_hist");
            // The parameter name "id" must match both the procedure's parameter and the case in
            // the mapper below.
            db.AddInParameter(cmd, "id", DbType.Guid, id);
            return cmd;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter) {
            // Only "id" is known; any other name, including one differing only in case, raises
            // ArgumentException carrying that name.
            switch(dbParameter){
                case "id" :
                    return "id";

                default :
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

    #endregion

    #region Delete Identity

    /// <summary>
    /// The identity used by the DELETE command of <see cref="event_subscriber"/>.
    /// </summary>
    internal class Deleteevent_subscriberIdentity {

        /// <summary>
        /// The four fields together form the key. None is checked, so a null event_up_name or
        /// tag_name is kept as given.
        /// </summary>
        private string event_up_nameField;

        private int method_idField;

        private System.Guid subscriber_idField;

        private string tag_nameField;

        /// <summary>
        /// Sets all four key values at once; each can still be changed later through its setter.
        /// </summary>
        public Deleteevent_subscriberIdentity(string event_up_name
            , int method_id
            , Guid subscriber_id
            , string tag_name) {

            this.event_up_nameField = event_up_name;
            this.method_idField = method_id;
            this.subscriber_idField = subscriber_id;
            this.tag_nameField = tag_name;
        }


        public string event_up_name {
            get {
                return this.event_up_nameField;
            }
            set {
                this.event_up_nameField = value;
            }
        }

        public int Method_id {
            get {
                return this.method_idField;
            }
            set {
                this.method_idField = value;
            }
        }

        public System.Guid Subscriber_id {
            get {
                return this.subscriber_idField;
            }
            set {
                this.subscriber_idField = value;
            }
        }

        public string tag_name {
            get {
                return this.tag_nameField;
            }
            set {
                this.tag_nameField = value;
            }
        }
    }

    #endregion

}
