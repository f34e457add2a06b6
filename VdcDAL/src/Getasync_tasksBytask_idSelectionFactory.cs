/*
 * Builds the dbo.Getasync_tasksBytask_id stored procedure command with a single Guid task_id
 * input, and maps task_id to itself for the business entity.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class Getasync_tasksBytask_idSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
           #region ISelectionFactory<System.Guid> Members

        public DbCommand ConstructSelectCommand(Database db, System.Guid task_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getasync_tasksBytask_id");
            // The parameter name added here is the same text the mapper's case label accepts and
            // returns.
            db.AddInParameter(dbCommand, "task_id", DbType.Guid, task_id);
            return dbCommand;
        }
         #endregion

        #region IDbToBusinessEntityNameMapper Members
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "task_id": return "task_id";
                // Names other than task_id raise an ArgumentException whose parameter name is the
                // rejected name.
                default: throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion

    }
}
