/*
 * Moves VdsDynamic records between database rows and stored-procedure commands; each record holds
 * CPU, memory, VM-count, status and software-version figures keyed by vds_id. Construct reads one
 * row into a new object. The insert and update builders each fetch a named stored procedure and
 * hand it to ConstructChangeCommand, so both procedures receive the same parameter set, vds_id
 * included. Delete sends only vds_id. MapDbParameterToBusinessEntityProperty turns a database
 * parameter name into a property name and rejects names it does not know. The class keeps no
 * fields, so calls share no state.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Win32;
using VdcCommon;
using VdcCommon.Interfaces;
using System.Xml.Serialization;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
	internal class VdsDynamicBaseFactory : IDomainObjectFactory<VdsDynamic>, IInsertFactory<VdsDynamic>, IUpdateFactory<VdsDynamic>, IDeleteFactory<int>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// Reads the reader's current row without advancing it, so the caller must already have
		/// positioned the reader on a row. Each column is found by name through GetOrdinal, which
		/// fails when the result set lacks that name, so any query feeding this method must return
		/// every column named below. A NULL column is skipped and its property keeps the value new
		/// VdsDynamic() gave it. The typed getters expect matching column types, e.g. an integer
		/// column for cpu_cores and a bit column for kvm_enabled.
		/// </summary>
		public VdsDynamic Construct(IDataReader reader)
		{
			VdsDynamic result = new VdsDynamic();

			int indx;

			indx = reader.GetOrdinal("cpu_cores");
			if (!reader.IsDBNull(indx) && !reader.IsDBNull(indx))
				result.cpu_cores = reader.GetInt32(indx);

			indx = reader.GetOrdinal("cpu_sockets");
			if (!reader.IsDBNull(indx))
				result.cpu_sockets = reader.GetInt32(indx);

			indx = reader.GetOrdinal("cpu_model");
			if (!reader.IsDBNull(indx))
				result.cpu_model = reader.GetString(indx);

			// GetDecimal needs a decimal or numeric column; a float column would not be read this
			// way.
			indx = reader.GetOrdinal("cpu_speed_mh");
			if (!reader.IsDBNull(indx) && !reader.IsDBNull(indx))
				result.cpu_speed_mh = reader.GetDecimal(indx);

			indx = reader.GetOrdinal("if_total_speed");
			if (!reader.IsDBNull(indx))
				result.if_total_speed = reader.GetString(indx);

			indx = reader.GetOrdinal("kvm_enabled");
			if (!reader.IsDBNull(indx) && !reader.IsDBNull(indx))
				result.kvm_enabled = reader.GetBoolean(indx);

			indx = reader.GetOrdinal("mem_commited");
			if (!reader.IsDBNull(indx) && !reader.IsDBNull(indx))
				result.mem_commited = reader.GetInt32(indx);

			indx = reader.GetOrdinal("physical_mem_mb");
			if (!reader.IsDBNull(indx) && !reader.IsDBNull(indx))
				result.physical_mem_mb = reader.GetInt32(indx);

			// The stored integer is cast straight to VDSStatus with no range check, so a number
			// with no named member still yields a VDSStatus holding that number.
			indx = reader.GetOrdinal("status");
			if (!reader.IsDBNull(indx))
				result.status = (VDSStatus)reader.GetInt32(indx);

			indx = reader.GetOrdinal("vds_id");
			if (!reader.IsDBNull(indx))
				result.vds_id = reader.GetInt32(indx);

			indx = reader.GetOrdinal("vm_active");
			if (!reader.IsDBNull(indx) && !reader.IsDBNull(indx))
				result.vm_active = reader.GetInt32(indx);

			indx = reader.GetOrdinal("vm_count");
			if (!reader.IsDBNull(indx) && !reader.IsDBNull(indx))
				result.vm_count = reader.GetInt32(indx);

			indx = reader.GetOrdinal("vms_cores_count");
			if (!reader.IsDBNull(indx))
				result.vms_cores_count = reader.GetInt32(indx);

			indx = reader.GetOrdinal("vm_migrating");
			if (!reader.IsDBNull(indx) && !reader.IsDBNull(indx))
				result.vm_migrating = reader.GetInt32(indx);

			indx = reader.GetOrdinal("reserved_mem");
			if (!reader.IsDBNull(indx))
				result.reserved_mem = reader.GetInt32(indx);

			indx = reader.GetOrdinal("guest_overhead");
			if (!reader.IsDBNull(indx))
				result.guest_overhead = reader.GetInt32(indx);

			indx = reader.GetOrdinal("software_version");
			if (!reader.IsDBNull(indx))
				result.software_version = reader.GetString(indx);

			indx = reader.GetOrdinal("version_name");
			if (!reader.IsDBNull(indx))
				result.version_name = reader.GetString(indx);

			indx = reader.GetOrdinal("build_name");
			if (!reader.IsDBNull(indx))
				result.build_name = reader.GetString(indx);

			// Read the same way as status, so both status fields come from plain integer columns.
			indx = reader.GetOrdinal("previous_status");
			if (!reader.IsDBNull(indx))
				result.previous_status = (VDSStatus)reader.GetInt32(indx);

			indx = reader.GetOrdinal("cpu_flags");
			if (!reader.IsDBNull(indx))
				result.cpu_flags = reader.GetString(indx);

			// GetDateTime needs a date/time column; a NULL leaves the property at its default.
			indx = reader.GetOrdinal("cpu_over_commit_time_stamp");
			if (!reader.IsDBNull(indx))
				result.cpu_over_commit_time_stamp = reader.GetDateTime(indx);

			// Cast from an integer like status; ConstructChangeCommand writes this value back as
			// an int.
			indx = reader.GetOrdinal("hypervisor_type");
			if (!reader.IsDBNull(indx))
				result.hypervisor_type = (HypervisorType)reader.GetInt32(indx);

			indx = reader.GetOrdinal("pending_vcpus_count");
			if (!reader.IsDBNull(indx))
				result.pending_vcpus_count = reader.GetInt32(indx);

			indx = reader.GetOrdinal("net_config_dirty");
			if (!reader.IsDBNull(indx))
				result.net_config_dirty = reader.GetBoolean(indx);

			indx = reader.GetOrdinal("supported_cluster_levels");
			if (!reader.IsDBNull(indx))
				result.supported_cluster_levels = reader.GetString(indx);

			indx = reader.GetOrdinal("supported_rhevms");
			if (!reader.IsDBNull(indx))
				result.supported_rhevms = reader.GetString(indx);

			indx = reader.GetOrdinal("host_os");
			if (!reader.IsDBNull(indx))
				result.host_os = reader.GetString(indx);

			indx = reader.GetOrdinal("kvm_version");
			if (!reader.IsDBNull(indx))
				result.kvm_version = reader.GetString(indx);

			indx = reader.GetOrdinal("spice_version");
			if (!reader.IsDBNull(indx))
				result.spice_version = reader.GetString(indx);
			
			indx = reader.GetOrdinal("kernel_version");
			if (!reader.IsDBNull(indx))
				result.kernel_version = reader.GetString(indx);
			


			return result;
		}

		/// <summary>
		/// Adds input parameters to a command that the caller has already created for a stored
		/// procedure, and returns that same command object. Each guarded property is added only
		/// when it is not null. When it is skipped, the command carries no parameter of that name,
		/// and the call then depends on the procedure declaring a default for it. Parameter names
		/// match the column names that Construct reads, so a record written here reads back through
		/// the same names.
		/// </summary>
		public DbCommand ConstructChangeCommand(Database db, DbCommand command, VdsDynamic vdsDynamic)
		{

			if (vdsDynamic.cpu_cores != null)
			{
				db.AddInParameter(command, "cpu_cores", DbType.Int32, vdsDynamic.cpu_cores);
			}

			if (vdsDynamic.cpu_sockets != null)
			{
				db.AddInParameter(command, "cpu_sockets", DbType.Int32, vdsDynamic.cpu_sockets);
			}

			if (vdsDynamic.cpu_model != null)
			{
				db.AddInParameter(command, "cpu_model", DbType.String, vdsDynamic.cpu_model);
			}

			if (vdsDynamic.cpu_speed_mh != null)
			{
				db.AddInParameter(command, "cpu_speed_mh", DbType.Decimal, vdsDynamic.cpu_speed_mh);
			}

			if (vdsDynamic.if_total_speed != null)
			{
				db.AddInParameter(command, "if_total_speed", DbType.String, vdsDynamic.if_total_speed);
			}

			if (vdsDynamic.kvm_enabled != null)
			{
				db.AddInParameter(command, "kvm_enabled", DbType.Boolean, vdsDynamic.kvm_enabled);
			}

			if (vdsDynamic.mem_commited != null)
			{
				db.AddInParameter(command, "mem_commited", DbType.Int32, vdsDynamic.mem_commited);
			}

			if (vdsDynamic.physical_mem_mb != null)
			{
				db.AddInParameter(command, "physical_mem_mb", DbType.Int32, vdsDynamic.physical_mem_mb);
			}

			// status and vds_id have no null check, so both are always present; vds_id is an input
			// for insert as well as update because nothing reads a key back.
			db.AddInParameter(command, "status", DbType.Int32, vdsDynamic.status);

			db.AddInParameter(command, "vds_id", DbType.Int32, vdsDynamic.vds_id);

			if (vdsDynamic.vm_active != null)
			{
				db.AddInParameter(command, "vm_active", DbType.Int32, vdsDynamic.vm_active);
			}

			if (vdsDynamic.vm_count != null)
			{
				db.AddInParameter(command, "vm_count", DbType.Int32, vdsDynamic.vm_count);
			}

			if (vdsDynamic.vms_cores_count != null)
			{
				db.AddInParameter(command, "vms_cores_count", DbType.Int32, vdsDynamic.vms_cores_count);
			}

			if (vdsDynamic.vm_migrating != null)
			{
				db.AddInParameter(command, "vm_migrating", DbType.Int32, vdsDynamic.vm_migrating);
			}

			if (vdsDynamic.reserved_mem != null)
			{
				db.AddInParameter(command, "reserved_mem", DbType.Int32, vdsDynamic.reserved_mem);
			}

			if (vdsDynamic.guest_overhead != null)
			{
				db.AddInParameter(command, "guest_overhead", DbType.Int32, vdsDynamic.guest_overhead);
			}

			if (vdsDynamic.software_version != null)
			{
				db.AddInParameter(command, "software_version", DbType.String, vdsDynamic.software_version);
			}

			if (vdsDynamic.version_name != null)
			{
				db.AddInParameter(command, "version_name", DbType.String, vdsDynamic.version_name);
			}

			if (vdsDynamic.build_name != null)
			{
				db.AddInParameter(command, "build_name", DbType.String, vdsDynamic.build_name);
			}

			// Always added, like status, whatever the object holds.
			db.AddInParameter(command, "previous_status", DbType.Int32, vdsDynamic.previous_status);

			if (vdsDynamic.cpu_flags != null)
			{
				db.AddInParameter(command, "cpu_flags", DbType.String, vdsDynamic.cpu_flags);
			}

			if (vdsDynamic.cpu_over_commit_time_stamp != null)
			{
				db.AddInParameter(command, "cpu_over_commit_time_stamp", DbType.DateTime, vdsDynamic.cpu_over_commit_time_stamp);
			}

			if (vdsDynamic.hypervisor_type != null)
			{
                // hypervisor_type is a nullable enum, so once it is known to hold a value, .Value
                // is cast to int explicitly. For example, a member whose value is 1 reaches the
                // procedure as the integer 1.
                db.AddInParameter(command, "hypervisor_type", DbType.Int32, (int)vdsDynamic.hypervisor_type.Value);
			}

			if (vdsDynamic.pending_vcpus_count != null)
			{
				db.AddInParameter(command, "pending_vcpus_count", DbType.Int32, vdsDynamic.pending_vcpus_count);
			}

			if (vdsDynamic.net_config_dirty != null)
			{
				db.AddInParameter(command, "net_config_dirty", DbType.Boolean, vdsDynamic.net_config_dirty);
			}

			// These two string parameters are added without a null check, so they are always
			// present in the command whatever value the property holds.
			db.AddInParameter(command, "supported_cluster_levels", DbType.String, vdsDynamic.supported_cluster_levels);

			db.AddInParameter(command, "supported_rhevms", DbType.String, vdsDynamic.supported_rhevms);

			if (vdsDynamic.host_os != null)
			{
				db.AddInParameter(command, "host_os", DbType.String, vdsDynamic.host_os);
			}

			if (vdsDynamic.kvm_version != null)
			{
				db.AddInParameter(command, "kvm_version", DbType.String, vdsDynamic.kvm_version);
			}

			if (vdsDynamic.spice_version != null)
			{
				db.AddInParameter(command, "spice_version", DbType.String, vdsDynamic.spice_version);
			}

			if (vdsDynamic.kernel_version != null)
			{
				db.AddInParameter(command, "kernel_version", DbType.String, vdsDynamic.kernel_version);
			}
			

			return command;
		}

		/// <summary>
		/// Uses the shared parameter set with the insert procedure; since vds_id goes in as an
		/// input, the object must carry its key before insertion.
		/// </summary>
		public DbCommand ConstructInsertCommand(Database db, VdsDynamic vdsDynamic)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.InsertVdsDynamic");
			return ConstructChangeCommand(db, command, vdsDynamic);
		}

		/// <summary>
		/// There is nothing to read back, because ConstructChangeCommand already sent vds_id as an
		/// input and the object holds it.
		/// </summary>
		public void SetNewID(Database db, DbCommand command, VdsDynamic vdsDynamic)
		{
		}

		/// <summary>
		/// The update procedure receives exactly the inputs the insert procedure gets, vds_id among
		/// them.
		/// </summary>
		public DbCommand ConstructUpdateCommand(Database db, VdsDynamic vdsDynamic)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.UpdateVdsDynamic");
			return ConstructChangeCommand(db, command, vdsDynamic);
		}

		/// <summary>
		/// Only the key is sent; the argument is the vds_id of the row to remove.
		/// </summary>
		public DbCommand ConstructDeleteCommand(Database db, int vds_id)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.DeleteVdsDynamic");
			db.AddInParameter(command, "vds_id", DbType.Int32, vds_id);
			return command;
		}

		/// <summary>
		/// Returns each recognised name unchanged, because database parameters and properties share
		/// names here; for example "vm_count" gives "vm_count". The recognised names are exactly
		/// the parameters ConstructChangeCommand can add. Matching is case-sensitive, so "VM_COUNT"
		/// is rejected.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case "cpu_cores":
					return "cpu_cores";
				case "cpu_sockets":
					return "cpu_sockets";
				case "cpu_model":
					return "cpu_model";
				case "cpu_speed_mh":
					return "cpu_speed_mh";
				case "if_total_speed":
					return "if_total_speed";
				case "kvm_enabled":
					return "kvm_enabled";
				case "mem_commited":
					return "mem_commited";
				case "physical_mem_mb":
					return "physical_mem_mb";
				case "status":
					return "status";
				case "vds_id":
					return "vds_id";
				case "vm_active":
					return "vm_active";
				case "vm_count":
					return "vm_count";
				case "vms_cores_count":
					return "vms_cores_count";
				case "vm_migrating":
					return "vm_migrating";
				case "reserved_mem":
					return "reserved_mem";
				case "guest_overhead":
					return "guest_overhead";
				case "software_version":
					return "software_version";
				case "version_name":
					return "version_name";
				case "build_name":
					return "build_name";
				case "previous_status":
					return "previous_status";
				case "cpu_flags":
					return "cpu_flags";
				case "cpu_over_commit_time_stamp":
					return "cpu_over_commit_time_stamp";
				case "hypervisor_type":
					return "hypervisor_type";
				case "pending_vcpus_count":
					return "pending_vcpus_count";
				case "net_config_dirty":
					return "net_config_dirty";
				case "supported_cluster_levels":
					return "supported_cluster_levels";
				case "supported_rhevms":
					return "supported_rhevms";
				case "host_os":
					return "host_os";
				case "kvm_version":
					return "kvm_version";
				case "spice_version":
					return "spice_version";
				case "kernel_version":
					return "kernel_version";
				default:
					// string.Format receives no arguments, so the resource text is used as it
					// stands, and the second argument becomes the exception's ParamName.
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
