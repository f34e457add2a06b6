/*
 * Builds the insert command for the dbo.Insertstorage_pool stored procedure from a storage_pool
 * entity. It always passes id, type, status and master domain version. It passes description, name
 * and spm_vds_id only when they have a value, and it always passes compatibility_version as a
 * string or as null. SetNewID reads nothing back, and the mapper translates parameter names for
 * error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;


namespace VdcDAL
{
	 internal class storage_poolInsertFactory : IInsertFactory<storage_pool>, IDbToBusinessEntityNameMapper
	{
		public storage_poolInsertFactory()
		{
		}
		public DbCommand ConstructInsertCommand(Database db, storage_pool storage_pool)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.Insertstorage_pool");

			db.AddInParameter(command, "id", DbType.Guid, storage_pool.id);
			// A null description or name leaves the parameter out of the command entirely. The
			// stored procedure must then give that parameter a default value, or SQL Server
			// rejects the call.
			if (storage_pool.description != null)
			{
				db.AddInParameter(command, "description", DbType.String, storage_pool.description);
			}
			if (storage_pool.name != null)
			{
				db.AddInParameter(command, "name", DbType.String, storage_pool.name);
			}
			// The enum and numeric values are sent as Int32 without any null or range check.
			db.AddInParameter(command, "storage_pool_type", DbType.Int32, storage_pool.storage_pool_type);
			db.AddInParameter(command, "status", DbType.Int32, storage_pool.status);
			db.AddInParameter(command, "master_domain_version", DbType.Int32, storage_pool.master_domain_version);
			// spm_vds_id is nullable. When it has no value, the parameter is left out, in the same
			// way as a null string.
			if(storage_pool.spm_vds_id.HasValue)
			{
				db.AddInParameter(command, "spm_vds_id", DbType.Int32, storage_pool.spm_vds_id.Value);
			}
			// The version is sent as its string form, for example "2.2". A null
			// compatibility_version is sent as null.
			db.AddInParameter(command, "compatibility_version", DbType.String,
							  storage_pool.compatibility_version != null ? (object)storage_pool.compatibility_version.ToString() : DBNull.Value);
			return command;
		}

		/// <summary>
		/// Empty, so nothing from the executed command is written back into the entity.
		/// </summary>
		public void SetNewID(Database db, DbCommand command,storage_pool storage_pool)
		{
		}

		/// <summary>
		/// Maps parameter names to themselves, matching exactly. "status" has no case here, so an
		/// error that names it throws ArgumentException instead of being mapped.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("id"):
					return ("id");
				case ("description"):
					return ("description");
				case ("name"):
					return ("name");
				case ("storage_pool_type"):
					return ("storage_pool_type");
				case ("master_domain_version"):
					return ("master_domain_version");
				case ("spm_vds_id"):
					return ("spm_vds_id");
				case ("compatibility_version"):
					return ("compatibility_version");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
