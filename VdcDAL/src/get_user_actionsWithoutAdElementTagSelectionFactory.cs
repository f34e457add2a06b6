/*
 * Builds the select command for dbo.get_user_actions_without_adelement_tag, keyed by a user Guid,
 * and maps user_id back to its property name.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class get_user_actionsWithoutAdElementTagSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<Guid> Members

        /// <summary>
        /// Mirrors get_user_actionsSelectionFactory and differs only in the procedure it calls. The
        /// Guid user id is always added.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, Guid user_id)
        {
			DbCommand command = db.GetStoredProcCommand("dbo.get_user_actions_without_adelement_tag");
			db.AddInParameter(command, "user_id", DbType.Guid, user_id);
			return command;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        /// <summary>
        /// Only user_id is recognized. Any other name throws ArgumentException naming the rejected
        /// parameter.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "user_id": return "user_id";
                default: throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
