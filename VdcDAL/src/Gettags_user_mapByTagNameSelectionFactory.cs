using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a selection factory for Gettags_user_mapByTagName identity.
    /// </summary>
    internal class Gettags_user_mapByTagNameSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for Gettags_user_mapByTagName identity using the given database.
        /// </summary>
        /// <param name="db"> an instance of <see cref="Database" />.</param>
        /// <param name="tag_name">a business object <see cref="string" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand"/> constructed using the values contained in tag_name.</returns>
        public DbCommand ConstructSelectCommand(Database db, string tag_name)
        {
            // Looks up user tag mappings by tag name rather than by id.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Gettags_user_mapByTagName");
            
            // The name is sent as DbType.String, a Unicode string parameter.
            db.AddInParameter(dbCommand, "tag_name", DbType.String, tag_name);
            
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
                // Only tag_name is mappable.
                case "tag_name":
                     return "tag_name";
            }
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
