/*
 * Builds the update command for the dbo.Updatetime_lease_vm_pool_map stored procedure from a
 * time_lease_vm_pool_map entity. All five fields are always passed. There is no null handling, so
 * every value is sent as it is. The mapper translates the five parameter names for error
 * reporting.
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
	 internal class time_lease_vm_pool_mapUpdateFactory : IUpdateFactory<time_lease_vm_pool_map>, IDbToBusinessEntityNameMapper
	{
		public time_lease_vm_pool_mapUpdateFactory()
		{
		}
		public DbCommand ConstructUpdateCommand(Database db, time_lease_vm_pool_map time_lease_vm_pool_map)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.Updatetime_lease_vm_pool_map");

			// Start and end times are sent as DbType.DateTime. Nothing here checks that start_time
			// comes before end_time.
			db.AddInParameter(command, "end_time", DbType.DateTime, time_lease_vm_pool_map.end_time);
			db.AddInParameter(command, "id", DbType.Guid, time_lease_vm_pool_map.id);
			db.AddInParameter(command, "start_time", DbType.DateTime, time_lease_vm_pool_map.start_time);
			// type is sent as Int32, and the entity's value is passed through unchanged.
			db.AddInParameter(command, "type", DbType.Int32, time_lease_vm_pool_map.type);
			db.AddInParameter(command, "vm_pool_id", DbType.Int32, time_lease_vm_pool_map.vm_pool_id);
			return command;
		}
		/// <summary>
		/// Maps the five update parameter names to themselves, matching exactly. Any other name
		/// throws ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("end_time"):
					return ("end_time");
				case ("id"):
					return ("id");
				case ("start_time"):
					return ("start_time");
				case ("type"):
					return ("type");
				case ("vm_pool_id"):
					return ("vm_pool_id");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
