/*
 * Turns one data-reader row into an async_tasks object and builds the stored-procedure delete
 * command for a task. Columns are looked up by name, and a NULL column is skipped so the property
 * keeps its default. The delete factory also maps database parameter names to entity properties
 * for repository error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    //----------------------- async_tasksRepository ----------------------------------

    internal class Getasync_tasksBytask_idFactory : IDomainObjectFactory<async_tasks>
    {
        public async_tasks Construct(IDataReader reader)
        {
            async_tasks async_tasks_var = new async_tasks();
            int ordinal0 = reader.GetOrdinal("action_type");
            if (!reader.IsDBNull(ordinal0))
            {
                // The integer column is cast directly to the enum, so a stored value outside the
                // enum's named members still passes through as an unnamed value.
                async_tasks_var.action_type = (VdcCommon.VdcAction.VdcActionType) reader.GetInt32(ordinal0);
            }
            int ordinal1 = reader.GetOrdinal("result");
            if (!reader.IsDBNull(ordinal1))
            {
                async_tasks_var.result = (VdcCommon.AsyncTasks.AsyncTaskResultEnum) reader.GetInt32(ordinal1);
            }
            int ordinal2 = reader.GetOrdinal("status");
            if (!reader.IsDBNull(ordinal2))
            {
                async_tasks_var.status = (VdcCommon.AsyncTasks.AsyncTaskStatusEnum) reader.GetInt32(ordinal2);
            }
            int ordinal3 = reader.GetOrdinal("task_id");
            if (!reader.IsDBNull(ordinal3))
            {
                async_tasks_var.task_id = reader.GetGuid(ordinal3);
            }
            int ordinal4 = reader.GetOrdinal("action_parameters");
            if (!reader.IsDBNull(ordinal4))
            {
                // The column is read through DataReaderUtils.ReadImageField, and the result is
                // cast to VdcActionParametersBase.
                async_tasks_var.action_parameters = (VdcCommon.VdcAction.VdcActionParametersBase) DbBroker.Generic.DataReaderUtils.ReadImageField(reader, ordinal4);
            }
            return async_tasks_var;
        }
    }

    // DeleteFactory for async_tasks
    internal class async_tasksDeleteFactory : IDeleteFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructDeleteCommand(Database db, Guid task_id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Deleteasync_tasks");
            db.AddInParameter(command, "task_id", DbType.Guid, task_id);
            return command;
        }

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "task_id":
                    return "task_id";
                default:
                    // Only task_id is mapped; any other parameter name throws ArgumentException.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

}
