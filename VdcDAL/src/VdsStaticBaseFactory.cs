/*
 * Moves VdsStatic records between database rows and stored-procedure commands; each record holds
 * name, address, port, group, type and power-management settings keyed by vds_id. Construct fills
 * a new object from one row. The insert and update builders each take a named procedure and first
 * add vds_id, as an output for insert and an input for update, then pass the command to
 * ConstructChangeCommand for the other inputs. After the insert command has run, SetNewID copies
 * the returned vds_id onto the object. The mapper translates parameter names and rejects unknown
 * ones.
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
	internal class VdsStaticBaseFactory : IDomainObjectFactory<VdsStatic>, IInsertFactory<VdsStatic>, IDeleteFactory<int>, IUpdateFactory<VdsStatic>, IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// Reads the reader's current row; every named column must be present, since GetOrdinal
		/// fails otherwise, and a NULL column leaves its property at the default. Two column names
		/// differ from their properties: "ip" fills ManagmentIp and "vds_unique_id" fills UniqueID.
		/// </summary>
		public VdsStatic Construct(IDataReader reader)
		{
			VdsStatic result = new VdsStatic();

			int indx;

			indx = reader.GetOrdinal("host_name");
			if (!reader.IsDBNull(indx))
				result.host_name = reader.GetString(indx);

			indx = reader.GetOrdinal("ip");
			if (!reader.IsDBNull(indx))
				result.ManagmentIp = reader.GetString(indx);

			indx = reader.GetOrdinal("vds_unique_id");
			if (!reader.IsDBNull(indx))
				result.UniqueID = reader.GetString(indx);

			indx = reader.GetOrdinal("port");
			if (!reader.IsDBNull(indx))
				result.port = reader.GetInt32(indx);

			indx = reader.GetOrdinal("vds_group_id");
			if (!reader.IsDBNull(indx))
				result.vds_group_id = reader.GetInt32(indx);

			indx = reader.GetOrdinal("vds_id");
			if (!reader.IsDBNull(indx))
				result.vds_id = reader.GetInt32(indx);

			indx = reader.GetOrdinal("vds_name");
			if (!reader.IsDBNull(indx))
				result.vds_name = reader.GetString(indx);

			// Cast to VDSStatus-style enum VDSType with no range check, so any stored integer is
			// accepted.
			indx = reader.GetOrdinal("vds_type");
			if (!reader.IsDBNull(indx))
                result.vds_type = (VDSType)reader.GetInt32(indx);

			indx = reader.GetOrdinal("subnet_mask");
			if (!reader.IsDBNull(indx))
				result.subnet_mask = reader.GetString(indx);

			indx = reader.GetOrdinal("server_SSL_enabled");
			if (!reader.IsDBNull(indx))
				result.server_SSL_enabled = reader.GetBoolean(indx);

			indx = reader.GetOrdinal("vds_strength");
			if (!reader.IsDBNull(indx))
				result.vds_strength = reader.GetInt32(indx);

			indx = reader.GetOrdinal("pm_type");
			if (!reader.IsDBNull(indx))
				result.pm_type = reader.GetString(indx);

			indx = reader.GetOrdinal("pm_user");
			if (!reader.IsDBNull(indx))
				result.pm_user = reader.GetString(indx);

			indx = reader.GetOrdinal("pm_password");
			if (!reader.IsDBNull(indx))
				result.pm_password = reader.GetString(indx);

			indx = reader.GetOrdinal("pm_port");
			if (!reader.IsDBNull(indx))
				result.pm_port = reader.GetInt32(indx);

            indx = reader.GetOrdinal("pm_options");
            if (!reader.IsDBNull(indx))
                result.pm_options = reader.GetString(indx);

            indx = reader.GetOrdinal("pm_enabled");
            if (!reader.IsDBNull(indx))
                result.pm_enabled = reader.GetBoolean(indx);



			return result;
		}

		/// <summary>
		/// Only host_name, ManagmentIp, UniqueID and vds_name are skipped when null; every other
		/// property, including port and vds_group_id, is always added. vds_id is not added here
		/// because each caller adds it first, with its own direction.
		/// </summary>
		public DbCommand ConstructChangeCommand(Database db, DbCommand command, VdsStatic vdsStatic)
		{
			//  not null

			if (vdsStatic.host_name != null)
			{
				db.AddInParameter(command, "host_name", DbType.String, vdsStatic.host_name);
			}

			if (vdsStatic.ManagmentIp != null)
			{
				// ManagmentIp goes out under "ip", the same column name Construct reads it from.
				db.AddInParameter(command, "ip", DbType.String, vdsStatic.ManagmentIp);
			}

			if (vdsStatic.UniqueID != null)
			{
				db.AddInParameter(command, "vds_unique_id", DbType.String, vdsStatic.UniqueID);
			}

			db.AddInParameter(command, "port", DbType.Int32, vdsStatic.port);
			db.AddInParameter(command, "vds_group_id", DbType.Int32, vdsStatic.vds_group_id);

			if (vdsStatic.vds_name != null)
			{
				db.AddInParameter(command, "vds_name", DbType.String, vdsStatic.vds_name);
			}

			db.AddInParameter(command, "vds_type", DbType.Int32, vdsStatic.vds_type);
			db.AddInParameter(command, "subnet_mask", DbType.String, vdsStatic.subnet_mask);
			db.AddInParameter(command, "server_SSL_enabled", DbType.Boolean, vdsStatic.server_SSL_enabled);
			db.AddInParameter(command, "vds_strength", DbType.Int32, vdsStatic.vds_strength);
			db.AddInParameter(command, "pm_type", DbType.String, vdsStatic.pm_type);
			db.AddInParameter(command, "pm_user", DbType.String, vdsStatic.pm_user);
			db.AddInParameter(command, "pm_password", DbType.String, vdsStatic.pm_password);
			db.AddInParameter(command, "pm_port", DbType.Int32, vdsStatic.pm_port);
			db.AddInParameter(command, "pm_options", DbType.String, vdsStatic.pm_options);
            db.AddInParameter(command, "pm_enabled", DbType.Boolean, vdsStatic.pm_enabled);

            return command;
		}

		public DbCommand ConstructUpdateCommand(Database db, VdsStatic vdsStatic)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.UpdateVdsStatic");

			// Update sends the object's current vds_id as an input, so the object must already
			// hold its key, for example one set by SetNewID after an insert.
			db.AddInParameter(command, "vds_id", DbType.Int32, vdsStatic.vds_id);

			return ConstructChangeCommand(db, command, vdsStatic);
		}

		public DbCommand ConstructInsertCommand(Database db, VdsStatic vdsStatic)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.InsertVdsStatic");

			// vds_id is declared as a four-byte Int32 output, so the insert procedure hands the
			// new key back through it and the object's own vds_id is never sent.
			db.AddOutParameter(command, "vds_id", DbType.Int32, 4);

			return ConstructChangeCommand(db, command, vdsStatic);
		}

		/// <summary>
		/// Valid only after the insert command has executed, since the output value exists only
		/// then.
		/// </summary>
		public void SetNewID(Database db, DbCommand command, VdsStatic vdsStatic)
		{
			// This unboxing cast throws InvalidCastException if the output comes back as DBNull,
			// for example when the procedure never assigned it.
			int _vdsId = (int)db.GetParameterValue(command, "vds_id");
			vdsStatic.vds_id = _vdsId;
		}

		public DbCommand ConstructDeleteCommand(Database db, int vds_id)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.DeleteVdsStatic");
			db.AddInParameter(command, "vds_id", DbType.Int32, vds_id);
			return command;
		}

		/// <summary>
		/// Returns recognised names unchanged, so "ip" comes back as "ip" rather than as
		/// ManagmentIp. Matching is case-sensitive, and any name not listed throws
		/// ArgumentException with that name as ParamName.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case "host_name":
					return "host_name";
				case "ip":
					return "ip";
				case "vds_unique_id":
					return "vds_unique_id";
				case "port":
					return "port";
				case "vds_group_id":
					return "vds_group_id";
				case "vds_name":
					return "vds_name";
				case "vds_type":
					return "vds_type";
				case "server_SSL_enabled":
					return "server_SSL_enabled";
				case "vds_strength":
					return "vds_strength";
				case "pm_type":
					return "pm_type";
				case "pm_user":
					return "pm_user";
				case "pm_password":
					return "pm_password";
				case "pm_port":
					return "pm_port";
                case "pm_options":
                    return "pm_options";
                case "pm_enabled":
                    return "pm_enabled";
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
