using System;


using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a selection factory for GetAllFromtags identity.
    /// </summary>
    internal class GetAllFromtagsSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for GetAllFromtags identity using the given database.
        /// </summary>
        /// <param name="db"> an instance of <see cref="Database" />.</param>
        /// <param name="nullableIdentity">a business object <see cref="NullableIdentity" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand"/> constructed using the values contained in nullableIdentity.</returns>
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            // The identity argument is ignored; every tag is selected.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromtags");
            
            return dbCommand;
        }

        /// <summary>
        /// Maps a command parameter name to a business object property name.
        /// </summary>
        /// <param name="dbParameter">a command parameter name to map.</param>
        /// <returns>a business object property name.</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Always throws, because this command has no parameters to map.
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
