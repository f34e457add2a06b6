/*
 * Builds the dbo.Updateasync_tasks update command from an async_tasks entity. Enum fields are sent
 * as integers, the task id as a Guid, and the action parameters as a serialized binary blob. The
 * name mapper maps each of these parameter names back to the entity property of the same name.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class async_tasksUpdateFactory : IUpdateFactory<async_tasks>,
                                            IDbToBusinessEntityNameMapper
    {
        public async_tasksUpdateFactory() { }
        public DbCommand ConstructUpdateCommand(Database db, async_tasks async_tasks)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Updateasync_tasks");
            // action_type, result and status are enums, and each is sent as its Int32 value.
            db.AddInParameter(dbCommand, "action_type", DbType.Int32, (int)async_tasks.action_type);
            db.AddInParameter(dbCommand, "result", DbType.Int32, (int)async_tasks.result);
            db.AddInParameter(dbCommand, "status", DbType.Int32, (int)async_tasks.status);
            db.AddInParameter(dbCommand, "task_id", DbType.Guid, async_tasks.task_id);
            // action_parameters is turned into bytes by DataReaderUtils.SerializeObjectToImage and
            // sent as Binary, but only when it is not null. Otherwise the parameter is left out of
            // the command entirely.
            if (async_tasks.action_parameters != null) db.AddInParameter(dbCommand, "action_parameters", DbType.Binary, DataReaderUtils.SerializeObjectToImage(async_tasks.action_parameters));
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Each of the five parameter names maps to the property with the same name, and any
            // other name throws ArgumentException with that name as paramName.
            switch(dbParameter)
            {
              case "action_type":      return "action_type";
              case "result":      return "result";
              case "status":      return "status";
              case "task_id":      return "task_id";
              case "action_parameters":      return "action_parameters";
              default: throw new ArgumentException(
                 String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter
              );
            }
        }
    }
}
