using System;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Selection factory for GetAllFromVdsStatic
    /// </summary>
    internal class GetAllFromVdsStaticSelectionFactory
        : ISelectionFactory<NullableIdentity>
        , IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs a command according to the input parameters.
        /// </summary>
        /// <param name="db">The data-base representative object.</param>
        /// <param name="nullableIdentity">The nullableIdentity input parameter.</param>
        /// <returns>The generated DbCommand</returns> 
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            // Create the command and set its properties
            DbCommand command = db.GetStoredProcCommand("dbo.GetAllFromVdsStatic");

            // The procedure takes no parameters, so the NullableIdentity argument is ignored.
            return command;
        }

        /// <summary>
        /// Returns the associated database parameter name for the input business entity property.
        /// </summary>
        /// <param name="dbParameter">The db parameter name.</param>
        /// <returns>The associated business entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // No parameters exist, so every name is rejected with ArgumentException.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
