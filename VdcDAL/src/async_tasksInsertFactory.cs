/*
 * Turns an async_tasks record into the dbo.Insertasync_tasks stored-procedure command. Its enums
 * are sent as integers and its action parameters as a serialized binary image. It also maps
 * parameter names back to properties for database error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    //InsertFactory
    internal class async_tasksInsertFactory : IInsertFactory<async_tasks>, IDbToBusinessEntityNameMapper
    {
        #region IInsertFactory<async_tasks> Members

        public DbCommand ConstructInsertCommand(Database db, async_tasks async_tasks)
        {
            //Set parameters
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Insertasync_tasks");
            // action_type, result and status are enums; the casts send their underlying Int32
            // values.
            db.AddInParameter(dbCommand, "action_type", DbType.Int32, (int)async_tasks.action_type);
            db.AddInParameter(dbCommand, "result", DbType.Int32, (int)async_tasks.result);
            db.AddInParameter(dbCommand, "status", DbType.Int32, (int)async_tasks.status);
            db.AddInParameter(dbCommand, "task_id", DbType.Guid, async_tasks.task_id);
            // When action_parameters is null, no parameter is added and the procedure's default
            // applies. Otherwise DataReaderUtils.SerializeObjectToImage turns the object into
            // bytes, which are sent as Binary.
            if (async_tasks.action_parameters != null)
            {
                db.AddInParameter(dbCommand, "action_parameters", DbType.Binary, DataReaderUtils.SerializeObjectToImage(async_tasks.action_parameters));
            }

            return dbCommand;
        }

        /// <summary>
        /// Empty: task_id comes from the caller, so nothing is read back after the insert.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, async_tasks async_tasks)
        {
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        /// <summary>
        /// Each of the five parameters maps to the property of the same name; anything else throws
        /// ArgumentException.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "action_type":
                    return "action_type";
                case "result":
                    return "result";
                case "status":
                    return "status";
                case "task_id":
                    return "task_id";
                case "action_parameters":
                    return "action_parameters";
                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }

}
