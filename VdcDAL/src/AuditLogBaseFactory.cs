/*
 * Turns audit log rows into AuditLog objects and builds the stored procedure commands that insert,
 * update and delete them. Construct reads the current reader row column by column. The insert and
 * update commands both go through ConstructChangeCommand for their shared parameters. The insert
 * command also carries an output id, which SetNewID copies onto the entity after the command has
 * run. Four ConstructDeleteCommand overloads each pick a different procedure by key type: a log
 * id, a cutoff date, a host id with a flag, or a host id with a log type.
 * MapDbParameterToBusinessEntityProperty turns procedure parameter names into entity property
 * names.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// One class serves as reader, insert, update, delete and name-mapper factory for AuditLog, so
    /// every derived audit log factory shares the same column and parameter handling.
    /// </summary>
    class AuditLogBaseFactory : IDomainObjectFactory<AuditLog>, IInsertFactory<AuditLog>, IUpdateFactory<AuditLog>, IDeleteFactory<long>, IDeleteFactory<System.DateTime>, IDeleteFactory<LogVdsIdFlagPair>, IDeleteFactory<LogVdsIdLogTypePair>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Fills a new AuditLog from the reader's current row, so the caller must already have
        /// advanced the reader. Columns are found by name, so GetOrdinal throws if the result set
        /// lacks any listed column, even one whose value would be null. A DBNull column leaves its
        /// property at whatever the AuditLog constructor set.
        /// </summary>
        public AuditLog Construct(IDataReader reader)
        {
            AuditLog auditLog = new AuditLog();
            int ordinal0 = reader.GetOrdinal("audit_log_id");
            if (!reader.IsDBNull(ordinal0))
            {
               auditLog.audit_log_id=reader.GetInt64(ordinal0);
            }
            int ordinal1 = reader.GetOrdinal("log_time");
            if (!reader.IsDBNull(ordinal1))
            {
                auditLog.log_time = reader.GetDateTime(ordinal1);
            }
            int ordinal2 = reader.GetOrdinal("log_type");
            if (!reader.IsDBNull(ordinal2))
            {
                // The stored integer is cast directly to the enum, so a number with no named
                // AuditLogType member still loads and keeps its numeric value.
                auditLog.log_type = (AuditLogType)reader.GetInt32(ordinal2);
            }
            int ordinal3 = reader.GetOrdinal("severity");
            if (!reader.IsDBNull(ordinal3))
            {
                // Severity gets the same direct cast, with no check that the number names an
                // AuditLogSeverity member.
                auditLog.severity = (AuditLogSeverity)reader.GetInt32(ordinal3);
            }
            int ordinal4 = reader.GetOrdinal("message");
            if (!reader.IsDBNull(ordinal4))
            {
                auditLog.message = reader.GetString(ordinal4);
            }
            int ordinal8 = reader.GetOrdinal("user_id");
            if (!reader.IsDBNull(ordinal8) && !reader.IsDBNull(ordinal8))
            {
                auditLog.user_id = reader.GetGuid(ordinal8);
            }
            int ordinal9 = reader.GetOrdinal("user_name");
            if (!reader.IsDBNull(ordinal9))
            {
                auditLog.user_name = reader.GetString(ordinal9);
            }
            int ordinal10 = reader.GetOrdinal("vds_id");
            if (!reader.IsDBNull(ordinal10) && !reader.IsDBNull(ordinal10))
            {
                auditLog.vds_id = reader.GetInt32(ordinal10);
            }
            int ordinal11 = reader.GetOrdinal("vds_name");
            if (!reader.IsDBNull(ordinal11))
            {
                auditLog.vds_name = reader.GetString(ordinal11);
            }
            int ordinal12 = reader.GetOrdinal("vm_id");
            if (!reader.IsDBNull(ordinal12) && !reader.IsDBNull(ordinal12))
            {
                auditLog.vm_id = reader.GetGuid(ordinal12);
            }
            int ordinal13 = reader.GetOrdinal("vm_name");
            if (!reader.IsDBNull(ordinal13))
            {
                auditLog.vm_name = reader.GetString(ordinal13);
            }
            int ordinal14 = reader.GetOrdinal("vm_template_id");
            if (!reader.IsDBNull(ordinal14) && !reader.IsDBNull(ordinal14))
            {
                auditLog.vm_template_id = reader.GetGuid(ordinal14);
            }
            int ordinal15 = reader.GetOrdinal("vm_template_name");
            if (!reader.IsDBNull(ordinal15))
            {
                auditLog.vm_template_name = reader.GetString(ordinal15);
            }
            int ordinal16 = reader.GetOrdinal("storage_pool_id");
            if (!reader.IsDBNull(ordinal16))
            {
                auditLog.storage_pool_id = reader.GetGuid(ordinal16);
            }
            int ordinal17 = reader.GetOrdinal("storage_pool_name");
            if (!reader.IsDBNull(ordinal17))
            {
                auditLog.storage_pool_name = reader.GetString(ordinal17);
            }
            int ordinal18 = reader.GetOrdinal("storage_domain_id");
            if (!reader.IsDBNull(ordinal18))
            {
                auditLog.storage_domain_id = reader.GetGuid(ordinal18);
            }
            int ordinal19 = reader.GetOrdinal("storage_domain_name");
            if (!reader.IsDBNull(ordinal19))
            {
                auditLog.storage_domain_name = reader.GetString(ordinal19);
            }

            return auditLog;
        }

        /// <summary>
        /// Adds the fields shared by insert and update to the command it is given and returns that
        /// same command. log_time, log_type, log_type_name and severity are always added. Each
        /// remaining field is added only when it is non-null, so a null field sends no parameter at
        /// all rather than a DBNull value.
        /// </summary>
        public DbCommand ConstructChangeCommand(Database db, DbCommand command, AuditLog auditLog)
        {
            // Enum.GetName returns the member name for the numeric log_type, or null when that
            // number has no named member. For example, a log_type whose value matches no member is
            // still sent as log_type, with a null log_type_name beside it.
            string log_type_name = System.Enum.GetName(typeof(AuditLogType), auditLog.log_type);
            db.AddInParameter(command, "log_time", DbType.DateTime, auditLog.log_time);
            // The enum value is passed as the parameter value and declared as DbType.Int32.
            db.AddInParameter(command, "log_type", DbType.Int32, auditLog.log_type);
            db.AddInParameter(command, "log_type_name", DbType.String, log_type_name);
            db.AddInParameter(command, "severity", DbType.Int32, auditLog.severity);
            if (auditLog.message != null)
            {
                db.AddInParameter(command, "message", DbType.String, auditLog.message);
            }
            if (auditLog.user_id!=null)
            {
                db.AddInParameter(command, "user_id", DbType.Guid, auditLog.user_id);
            }
            if (auditLog.user_name != null)
            {
                db.AddInParameter(command, "user_name", DbType.String, auditLog.user_name);
            }
            if (auditLog.vds_id != null)
            {
                db.AddInParameter(command, "vds_id", DbType.Int32, auditLog.vds_id);
            }
            if (auditLog.vds_name != null)
            {
                db.AddInParameter(command, "vds_name", DbType.String, auditLog.vds_name);
            }
            if (auditLog.vm_id!=null)
            {
                db.AddInParameter(command, "vm_id", DbType.Guid, auditLog.vm_id);
            }
            if (auditLog.vm_name != null)
            {
                db.AddInParameter(command, "vm_name", DbType.String, auditLog.vm_name);
            }

            if (auditLog.vm_template_id!=null)
            {
                db.AddInParameter(command, "vm_template_id", DbType.Guid, auditLog.vm_template_id);
            }
            if (auditLog.vm_template_name != null)
            {
                db.AddInParameter(command, "vm_template_name", DbType.String, auditLog.vm_template_name);
            }
            if (auditLog.storage_pool_id!=null)
            {
                db.AddInParameter(command, "storage_pool_id", DbType.Guid, auditLog.storage_pool_id);
            }
            if (auditLog.storage_pool_name != null)
            {
                db.AddInParameter(command, "storage_pool_name", DbType.String, auditLog.storage_pool_name);
            }
            if (auditLog.storage_domain_id != null)
            {
                db.AddInParameter(command, "storage_domain_id", DbType.Guid, auditLog.storage_domain_id);
            }
            if (auditLog.storage_domain_name != null)
            {
                db.AddInParameter(command, "storage_domain_name", DbType.String, auditLog.storage_domain_name);
            }

            return command;

        }

        /// <summary>
        /// Builds the insert command from the shared fields, then adds audit_log_id as an Int64
        /// output parameter. SetNewID depends on that output being on the command and reads it once
        /// the command has executed.
        /// </summary>
        public DbCommand ConstructInsertCommand(Database db, AuditLog auditLog)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.InsertAuditLog");
            command = ConstructChangeCommand(db, command, auditLog);
            db.AddOutParameter(command, "audit_log_id", DbType.Int64, sizeof(Int64));
            return command;
        }

        public void SetNewID(Database db, DbCommand command, AuditLog auditLog)
        {
            // Reads the generated key from the executed command's output parameter. The (long)
            // cast throws if the value is DBNull or is not boxed as an Int64.
            long NID = (long)db.GetParameterValue(command, "audit_log_id");
            auditLog.audit_log_id = NID;

        }

        /// <summary>
        /// Adds the row key before the shared fields. An update therefore sends the same field set
        /// as an insert, plus the key of the row to change.
        /// </summary>
        public DbCommand ConstructUpdateCommand(Database db, AuditLog auditLog)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.UpdateAuditLog");
            db.AddInParameter(command, "audit_log_id", DbType.Int32, auditLog.audit_log_id);
            return ConstructChangeCommand(db, command, auditLog);
        }

        /// <summary>
        /// Deletes a single log entry, identified by its Int64 id.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, long audit_log_id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.DeleteAuditLog");
            db.AddInParameter(command, "audit_log_id", DbType.Int64, audit_log_id);
            return command;
        }

        /// <summary>
        /// Deletes by a cutoff date. Which rows count as older than the date is decided inside the
        /// stored procedure.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, System.DateTime date)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.DeleteAuditLogOlderThenDate");
            db.AddInParameter(command, "date", DbType.DateTime, date);
            return command;
        }

        /// <summary>
        /// Sends the pair's host id, and sends its flag as delete_config_alerts.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, LogVdsIdFlagPair pair)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.DeleteAuditLogAlertsByVdsID");
            db.AddInParameter(command, "vds_id", DbType.Int32, pair.VdsId);
            db.AddInParameter(command, "delete_config_alerts", DbType.Boolean, pair.Flag);
            return command;
        }

        /// <summary>
        /// Sends the host id and log type from the identity as two Int32 parameters.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, LogVdsIdLogTypePair identity)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.DeleteAuditAlertLogByVdsIDAndType");
            db.AddInParameter(command, "vds_id", DbType.Int32, identity.VdsId);
            db.AddInParameter(command, "log_type", DbType.Int32, identity.LogType);
            return command;
        }

        /// <summary>
        /// Every recognized name maps to an identical property name, including log_type_name, which
        /// exists only as a parameter. Any other name, audit_log_id among them, throws
        /// ArgumentException with the rejected name as its parameter name.
        /// VdsStaticRepository.HandleSqlException shows this kind of mapper turning the field name
        /// from a validation error into a property name.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "log_time": return "log_time";
                case "log_type": return "log_type";
                case "log_type_name": return "log_type_name";
                case "severity": return "severity";
                case "message": return "message";
                case "user_id": return "user_id";
                case "user_name": return "user_name";
                case "vds_id": return "vds_id";
                case "vds_name": return "vds_name";
                case "vm_template_id": return "vm_template_id";
                case "vm_template_name": return "vm_template_name";
                case "vm_id": return "vm_id";
                case "vm_name": return "vm_name";
                case "storage_pool_id": return "storage_pool_id";
                case "storage_pool_name": return "storage_pool_name";
                case "storage_domain_id": return "storage_domain_id";
                case "storage_domain_name": return "storage_domain_name";
                case "delete_config_alerts": return "delete_config_alerts";

                default: throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
