using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Summary description for repository rolesUpdateFactory
    /// </summary>
    /// 
    internal class rolesUpdateFactory
        : IUpdateFactory<roles>, IDbToBusinessEntityNameMapper
    {
        #region Constructor
        public rolesUpdateFactory()
        {
        }
        #endregion
        #region Instance Methods
        public DbCommand ConstructUpdateCommand(Database db,
                                                roles roles)
        {
            // The procedure is UpdateRole, not Updateroles. Any rename has to match this exact
            // name.
            DbCommand command = db.GetStoredProcCommand("dbo.UpdateRole");
            // description and name are left out when null, so a null never overwrites the stored
            // value through an explicit parameter.
            if (roles.description != null)
            {
                db.AddInParameter(command, "description", DbType.String, roles.description);
            }

            db.AddInParameter(command, "id", DbType.Guid, roles.id);
            if (roles.name != null)
            {
                db.AddInParameter(command, "name", DbType.String, roles.name);
            }
            // is_readonly is always sent, so every update writes it.
            db.AddInParameter(command, "is_readonly", DbType.Boolean, roles.is_readonly);
            return command;
        }
        /// <summary>
        /// This method provides to functionality mapping between stored procedure parameters
        /// to business logic object's property names. Note that the HandleSqlException method
        /// uses them to bring a friendlier message to user interface.
        /// </summary>
        /// <param name="dbParameter">An internal property name provided by stored procedure
        /// parameter.</param>
        /// <returns>A business logic entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {

            // Identity mapping. Only these four parameter names are accepted, and any other name
            // throws.
            switch (dbParameter)
            {
                case "description":
                    return "description";
                case "id":
                    return "id";
                case "name":
                    return "name";
                case "is_readonly":
                    return "is_readonly";
                default:
                    throw new ArgumentException(
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                      GenericResources.InvalidParameterName),
                                      dbParameter);
            }
        }

        #endregion
    }
}
