using System;
using System.Data;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Selection factory for GetVmsByAdGroupNames
    /// </summary>
    internal class GetVmsByAdGroupNamesSelectionFactory
        : ISelectionFactory<string>
        , IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs a command according to the input parameters.
        /// </summary>
        /// <param name="db">The data-base representative object.</param>
        /// <param name="ad_group_names">The ad_group_names input parameter.</param>
        /// <returns>The generated DbCommand</returns> 
        public DbCommand ConstructSelectCommand(Database db, string ad_group_names)
        {
            // Create the command and set its properties
            DbCommand command = db.GetStoredProcCommand("dbo.GetVmsByAdGroupNames");
            // The procedure receives all the group names as a single string value.
            db.AddInParameter(command, "ad_group_names", DbType.String, ad_group_names);

            return command;
        }

        /// <summary>
        /// Returns the associated database parameter name for the input business entity property.
        /// </summary>
        /// <param name="dbParameter">The db parameter name.</param>
        /// <returns>The associated business entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                // This case is ad_group_id while the command sends ad_group_names, so a validation
                // error naming ad_group_names throws ArgumentException.
                case "ad_group_id":
                    // The business property name is the same as the database parameter name.
                    return "ad_group_id";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
