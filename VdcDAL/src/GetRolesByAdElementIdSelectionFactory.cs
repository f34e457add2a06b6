using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a selection factory for GetRolesByAdElementId identity.
    /// </summary>
    internal class GetRolesByAdElementIdSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for GetRolesByAdElementId identity using the given database.
        /// </summary>
        /// <param name="db"> an instance of <see cref="Database" />.</param>
        /// <param name="ad_element_id">a business object <see cref="Guid" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand"/> constructed using the values contained in ad_element_id.</returns>
        public DbCommand ConstructSelectCommand(Database db, Guid ad_element_id)
        {
            // Returns the roles for one ad_element_id.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetRolesByAdElementId");
            
            // The id is sent as a Guid parameter named ad_element_id.
            db.AddInParameter(dbCommand, "ad_element_id", DbType.Guid, ad_element_id);
            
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
                // Must match the parameter name used in AddInParameter.
                case "ad_element_id":
                     return "ad_element_id";
            }
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
