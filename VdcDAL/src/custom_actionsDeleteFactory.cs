/*
 * Builds the stored-procedure command that deletes the custom_actions row identified by an integer
 * action_id. The mapper maps that one parameter name to the entity property of the same name.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class custom_actionsDeleteFactory : IDeleteFactory<int>, IDbToBusinessEntityNameMapper
    {
        #region IDeleteFactory<int> Members

        public DbCommand ConstructDeleteCommand(Database db, int action_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Deletecustom_actions");
            // Bound as Int32, so any int passes through unchanged, zero and negatives included;
            // whether such an id matches a row is left to the procedure.
            db.AddInParameter(dbCommand, "action_id", DbType.Int32, action_id);
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "action_id": return "action_id";
                default: throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
