/*
 * Turns the current row of a data reader into an event_audit_log_subscriber object. Construct
 * looks up each column by name. For each column that is not null, it copies the value into the
 * matching property with a typed getter. A null column leaves its property as a new object holds
 * it. The reader must already be on a row, and every column named here must be present in the
 * result set.
 */
namespace VdcDAL {
    using System.Data;
    using System.Data.Common;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using VdcDAL.DbBroker.Generic;

    #region GetAll DB to Business Entity Selection Factory

    /// <summary>
    /// A <see cref="IDomainObjectFactory{T}"/> class for converting a <see cref="IDataReader"/> 
    /// instance to a <see cref="event_audit_log_subscriber"/> instance.
    /// </summary>
    internal class GetAllFromevent_audit_log_subscriberFactory : IDomainObjectFactory<event_audit_log_subscriber> {

        /// <summary>
        /// The reader is not advanced; it must already sit on the row to convert, and the same
        /// reader can then be moved on for the next call.
        /// </summary>
        public event_audit_log_subscriber Construct(IDataReader reader) {
            // Starting from a fresh object means each column skipped for being null keeps the
            // entity's own default.
            event_audit_log_subscriber event_audit_log_subscriber = new event_audit_log_subscriber();

            // Columns are found by name rather than by position, so the procedure may return them
            // in any order. A missing column makes GetOrdinal throw, and nothing is returned.
            int event_typeIndex = reader.GetOrdinal("event_type");
            if (!reader.IsDBNull(event_typeIndex)) {
                // The typed getters do not convert between types. This column must come back as a
                // 32-bit integer, and the same rule holds for each getter below and its own type.
                event_audit_log_subscriber.event_type = reader.GetInt32(event_typeIndex);
            }

            int subscriber_idIndex = reader.GetOrdinal("subscriber_id");
            if (!reader.IsDBNull(subscriber_idIndex)) {
                event_audit_log_subscriber.subscriber_id = reader.GetGuid(subscriber_idIndex);
            }

            int event_up_nameIndex = reader.GetOrdinal("event_up_name");
            if (!reader.IsDBNull(event_up_nameIndex)) {
                // Strings are copied as the reader gives them, with no trimming or length check.
                event_audit_log_subscriber.event_up_name = reader.GetString(event_up_nameIndex);
            }

            int method_idIndex = reader.GetOrdinal("method_id");
            if (!reader.IsDBNull(method_idIndex)) {
                event_audit_log_subscriber.method_id = reader.GetInt32(method_idIndex);
            }

            int method_addressIndex = reader.GetOrdinal("method_address");
            if (!reader.IsDBNull(method_addressIndex)) {
                event_audit_log_subscriber.method_address = reader.GetString(method_addressIndex);
            }

            int tag_nameIndex = reader.GetOrdinal("tag_name");
            if (!reader.IsDBNull(tag_nameIndex)) {
                event_audit_log_subscriber.tag_name = reader.GetString(tag_nameIndex);
            }

            int audit_log_idIndex = reader.GetOrdinal("audit_log_id");
            if (!reader.IsDBNull(audit_log_idIndex)) {
                // audit_log_id is read with GetInt64, so it must come back as a 64-bit integer
                // rather than a 32-bit one.
                event_audit_log_subscriber.audit_log_id = reader.GetInt64(audit_log_idIndex);
            }

            int user_idIndex = reader.GetOrdinal("user_id");
            if (!reader.IsDBNull(user_idIndex)) {

                if (!reader.IsDBNull(user_idIndex)) {
                    event_audit_log_subscriber.user_id = reader.GetGuid(user_idIndex);
                }
            }

            int user_nameIndex = reader.GetOrdinal("user_name");
            if (!reader.IsDBNull(user_nameIndex)) {
                event_audit_log_subscriber.user_name = reader.GetString(user_nameIndex);
            }

            int vm_idIndex = reader.GetOrdinal("vm_id");
            if (!reader.IsDBNull(vm_idIndex)) {

                if (!reader.IsDBNull(vm_idIndex)) {
                    // vm_id, vm_template_id, storage_pool_id, storage_domain_id and user_id are
                    // Guids, each read only when the column is not null.
                    event_audit_log_subscriber.vm_id = reader.GetGuid(vm_idIndex);
                }
            }

            int vm_nameIndex = reader.GetOrdinal("vm_name");
            if (!reader.IsDBNull(vm_nameIndex)) {
                event_audit_log_subscriber.vm_name = reader.GetString(vm_nameIndex);
            }

            int vm_template_idIndex = reader.GetOrdinal("vm_template_id");
            if (!reader.IsDBNull(vm_template_idIndex)) {

                if (!reader.IsDBNull(vm_template_idIndex)) {
                    event_audit_log_subscriber.vm_template_id = reader.GetGuid(vm_template_idIndex);
                }
            }

            int vm_template_nameIndex = reader.GetOrdinal("vm_template_name");
            if (!reader.IsDBNull(vm_template_nameIndex)) {
                event_audit_log_subscriber.vm_template_name = reader.GetString(vm_template_nameIndex);
            }

            int vds_idIndex = reader.GetOrdinal("vds_id");
            if (!reader.IsDBNull(vds_idIndex)) {

                if (!reader.IsDBNull(vds_idIndex)) {
                    // Unlike the Guid id columns beside it, vds_id is read as a 32-bit integer.
                    event_audit_log_subscriber.vds_id = reader.GetInt32(vds_idIndex);
                }
            }

            int vds_nameIndex = reader.GetOrdinal("vds_name");
            if (!reader.IsDBNull(vds_nameIndex)) {
                event_audit_log_subscriber.vds_name = reader.GetString(vds_nameIndex);
            }

            int storage_pool_idIndex = reader.GetOrdinal("storage_pool_id");
            if (!reader.IsDBNull(storage_pool_idIndex)) {

                if (!reader.IsDBNull(storage_pool_idIndex)) {
                    event_audit_log_subscriber.storage_pool_id = reader.GetGuid(storage_pool_idIndex);
                }
            }

            int storage_pool_nameIndex = reader.GetOrdinal("storage_pool_name");
            if (!reader.IsDBNull(storage_pool_nameIndex)) {
                event_audit_log_subscriber.storage_pool_name = reader.GetString(storage_pool_nameIndex);
            }

            int storage_domain_idIndex = reader.GetOrdinal("storage_domain_id");
            if (!reader.IsDBNull(storage_domain_idIndex)) {

                if (!reader.IsDBNull(storage_domain_idIndex)) {
                    event_audit_log_subscriber.storage_domain_id = reader.GetGuid(storage_domain_idIndex);
                }
            }

            int storage_domain_nameIndex = reader.GetOrdinal("storage_domain_name");
            if (!reader.IsDBNull(storage_domain_nameIndex)) {
                event_audit_log_subscriber.storage_domain_name = reader.GetString(storage_domain_nameIndex);
            }

            int log_timeIndex = reader.GetOrdinal("log_time");
            if (!reader.IsDBNull(log_timeIndex)) {
                // log_time is taken as the DateTime the provider returns; no time-zone conversion
                // is done here.
                event_audit_log_subscriber.log_time = reader.GetDateTime(log_timeIndex);
            }

            int severityIndex = reader.GetOrdinal("severity");
            if (!reader.IsDBNull(severityIndex)) {
                // severity is kept as the raw integer; no mapping to a named level happens here.
                event_audit_log_subscriber.severity = reader.GetInt32(severityIndex);
            }

            int messageIndex = reader.GetOrdinal("message");
            if (!reader.IsDBNull(messageIndex)) {
                event_audit_log_subscriber.message = reader.GetString(messageIndex);
            }

            // Returns the filled object. Each null column has left its property as the constructor
            // set it.
            return event_audit_log_subscriber;
        }

        /// <summary>
        /// Creates a new instance of <see cref="GetAllFromevent_audit_log_subscriberFactory"/>.
        /// </summary>
        public GetAllFromevent_audit_log_subscriberFactory()
            : base() {
        }
    }

    #endregion

}
