/*
 * Builds the insert command for a time_lease_vm_pool_map record and maps its parameter names. The
 * id is supplied by the caller, so no key is read back after insertion.
 */
using System;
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
	internal class time_lease_vm_pool_mapInsertFactory : IInsertFactory<time_lease_vm_pool_map>, IDbToBusinessEntityNameMapper
	{
		public DbCommand ConstructInsertCommand(Database db, time_lease_vm_pool_map time_lease_vm_pool_map)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.Inserttime_lease_vm_pool_map");
			db.AddInParameter(command, "end_time", DbType.DateTime, time_lease_vm_pool_map.end_time);
			// id goes in as a caller-supplied Guid, which is why SetNewID has nothing to do.
			db.AddInParameter(command, "id", DbType.Guid, time_lease_vm_pool_map.id);
			db.AddInParameter(command, "start_time", DbType.DateTime, time_lease_vm_pool_map.start_time);
			db.AddInParameter(command, "type", DbType.Int32, time_lease_vm_pool_map.type);
			db.AddInParameter(command, "vm_pool_id", DbType.Int32, time_lease_vm_pool_map.vm_pool_id);
			return command;
		}

		public void SetNewID(Database db, DbCommand command, time_lease_vm_pool_map time_lease_vm_pool_map)
		{
		}

		/// <summary>
		/// The switch has no default case, so an unknown name falls out of it and reaches the throw
		/// below; matching is case-sensitive.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case "end_time":
					return "end_time";
				case "id":
					return "id";
				case "start_time":
					return "start_time";
				case "type":
					return "type";
				case "vm_pool_id":
					return "vm_pool_id";
			}
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
