/*
 * Builds the command that deletes a LUN by its string id, and maps LUN_id back to a property name.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class LUNsDeleteFactory : IDeleteFactory<string>, IDbToBusinessEntityNameMapper
    {
        #region IDeleteFactory<string> Members
        /// <summary>
        /// The id is passed unchanged as a String parameter, with no null or empty check.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, string lUN_id)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.DeleteLUN");
            db.AddInParameter(command, "LUN_id", DbType.String, lUN_id);
            return command;
        }
        #endregion

        #region IDbToBusinessEntityNameMapper Members
        /// <summary>
        /// Only LUN_id is recognized. Any other name throws ArgumentException naming the rejected
        /// parameter.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "LUN_id": return "LUN_id";
                default: throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
        #endregion
    }
}
