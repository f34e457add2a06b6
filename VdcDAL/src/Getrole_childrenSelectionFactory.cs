using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a selection factory for Getrole_children identity.
    /// </summary>
    internal class Getrole_childrenSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for Getrole_children identity using the given database.
        /// </summary>
        /// <param name="db"> an instance of <see cref="Database" />.</param>
        /// <param name="role_id">a business object <see cref="Guid" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand"/> constructed using the values contained in role_id.</returns>
        public DbCommand ConstructSelectCommand(Database db, Guid role_id)
        {
            // Returns the children of the given role.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getrole_children");
            
            // The role id is always sent; Guid.Empty is passed like any other id.
            db.AddInParameter(dbCommand, "role_id", DbType.Guid, role_id);
            
            return dbCommand;
        }

        /// <summary>
        /// Maps a command parameter name to a business object property name.
        /// </summary>
        /// <param name="dbParameter">a command parameter name to map.</param>
        /// <returns>a business object property name.</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                // Only role_id is mappable.
                case "role_id":
                     return "role_id";
            }
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
