using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a selection factory for GetUserVmsByUserId identity.
    /// </summary>
    internal class GetUserVmsByUserIdSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for GetUserVmsByUserId identity using the given database.
        /// </summary>
        /// <param name="db"> an instance of <see cref="Database" />.</param>
        /// <param name="user_id">a business object <see cref="Guid" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand"/> constructed using the values contained in user_id.</returns>
        public DbCommand ConstructSelectCommand(Database db, Guid user_id)
        {
            // Returns the virtual machines linked to one user id.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetUserVmsByUserId");
            
            // The user id is always sent, so Guid.Empty reaches the procedure as an ordinary
            // value.
            db.AddInParameter(dbCommand, "user_id", DbType.Guid, user_id);
            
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
                // Only user_id is mappable; any other name throws below.
                case "user_id":
                     return "user_id";
            }
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
