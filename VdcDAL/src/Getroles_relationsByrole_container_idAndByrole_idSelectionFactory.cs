using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql.Configuration;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Factory class for selecting based on the parameters that compose the 
    /// Getroles_relationsByrole_container_idAndByrole_idIdentity identity object.
    /// </summary>
    internal class Getroles_relationsByrole_container_idAndByrole_idSelectionFactory
        : ISelectionFactory<Getroles_relationsByrole_container_idAndByrole_idIdentity>
    {
        #region ISelectionFactory Members
        /// <summary>
        /// Constructs the select command for the supplied identity object.
        /// </summary>
        /// <param name="db">Database object to interact with datastore.</param>
        /// <param name="getroles_relationsByrole_container_idAndByrole_idIdentity">The identity object for which the command will be constructed.</param>
        /// <returns></returns>
        public DbCommand ConstructSelectCommand(Database db, Getroles_relationsByrole_container_idAndByrole_idIdentity getroles_relationsByrole_container_idAndByrole_idIdentity)
        {
            // The parameters are bound by name, so their order does not matter to the procedure;
            // the names must match its declared parameters.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getroles_relationsByrole_container_idAndByrole_id");
            // Both ids come from the identity object, and a default identity sends Guid.Empty for
            // each.
            db.AddInParameter(dbCommand, "role_container_id", DbType.Guid, getroles_relationsByrole_container_idAndByrole_idIdentity.Role_container_id);
            db.AddInParameter(dbCommand, "role_id", DbType.Guid, getroles_relationsByrole_container_idAndByrole_idIdentity.Role_id);
            return dbCommand;
        }
        #endregion

        /// <summary>
        /// Translates domain object (DTO) parameter names to business entity
        /// property names
        /// </summary>
        /// <param name="dbParameter">DTO parameter name</param>
        /// <returns>business entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "role_container_id":
                    return "role_container_id";
                case "role_id":
                    return "role_id";
            }
            // Reached for any name other than role_container_id or role_id, so the switch must
            // list every parameter the command adds.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
