using System;
using System.Data;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Selection factory for GetVmsByUserId
    /// </summary>
    internal class GetVmsByUserIdSelectionFactory
        : ISelectionFactory<System.Guid>
        , IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs a command according to the input parameters.
        /// </summary>
        /// <param name="db">The data-base representative object.</param>
        /// <param name="user_id">The user_id input parameter.</param>
        /// <returns>The generated DbCommand</returns> 
        public DbCommand ConstructSelectCommand(Database db, System.Guid user_id)
        {
            // Create the command and set its properties
            DbCommand command = db.GetStoredProcCommand("dbo.GetVmsByUserId");
            // The parameter name must match both the procedure and the mapper case below.
            db.AddInParameter(command, "user_id", DbType.Guid, user_id);

            return command;
        }

        /// <summary>
        /// Returns the associated database parameter name for the input business entity property.
        /// </summary>
        /// <param name="dbParameter">The db parameter name.</param>
        /// <returns>The associated business entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only user_id is known; any other name throws ArgumentException.
            switch (dbParameter)
            {
                case "user_id":
                    // The business property name is the same as the database parameter name.
                    return "user_id";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
