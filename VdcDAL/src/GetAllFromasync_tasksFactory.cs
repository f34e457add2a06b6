/*
 * Turns the current row of a data reader into one async_tasks entity. Each column is found by name
 * and copied only when it is not DB null, so a null column leaves that member at the default a new
 * async_tasks gives it.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for processing GetAllFromasync_tasks stored procedure's cursor
    /// </summary>
    internal class GetAllFromasync_tasksFactory : IDomainObjectFactory<async_tasks>
    {
        #region IDomainObjectFactory Members

        /// <summary>
        /// Fills the business entity with data from the specified row of the IDataReader
        /// </summary>
        /// <param name="reader">Row of data</param>
        public async_tasks Construct(IDataReader reader)
        {
            async_tasks businessEntity = new async_tasks();
            int ordinal;

            // GetOrdinal throws IndexOutOfRangeException when the row has no column of that name,
            // so the result set must include every column read here.
            ordinal = reader.GetOrdinal("action_type");
            if (!reader.IsDBNull(ordinal))
            {
                // An enum cast keeps any integer, so a stored value with no matching member still
                // passes through unchanged.
                businessEntity.action_type = (VdcCommon.VdcAction.VdcActionType)reader.GetInt32(ordinal);
            }


            ordinal = reader.GetOrdinal("result");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.result = (VdcCommon.AsyncTasks.AsyncTaskResultEnum)reader.GetInt32(ordinal);
            }


            ordinal = reader.GetOrdinal("status");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.status = (VdcCommon.AsyncTasks.AsyncTaskStatusEnum)reader.GetInt32(ordinal);
            }


            ordinal = reader.GetOrdinal("task_id");
            if (!reader.IsDBNull(ordinal))
            {
                businessEntity.task_id = reader.GetGuid(ordinal);
            }


            ordinal = reader.GetOrdinal("action_parameters");
            if (!reader.IsDBNull(ordinal))
            {
                // The cast throws InvalidCastException if ReadImageField returns an object that is
                // not a VdcActionParametersBase.
                businessEntity.action_parameters = (VdcCommon.VdcAction.VdcActionParametersBase)DataReaderUtils.ReadImageField(reader, ordinal);
            }

            return businessEntity;
        }

        #endregion
    }
// END class GetAllFromasync_tasksFactory
}
