using System;
using System.Data;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Selection factory for GetVmsByStatus
    /// </summary>
    internal class GetVmsByStatusSelectionFactory
        : ISelectionFactory<int>
        , IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs a command according to the input parameters.
        /// </summary>
        /// <param name="db">The data-base representative object.</param>
        /// <param name="vm_status">The vm_status input parameter.</param>
        /// <returns>The generated DbCommand</returns> 
        public DbCommand ConstructSelectCommand(Database db, int vm_status)
        {
            // Create the command and set its properties
            DbCommand command = db.GetStoredProcCommand("dbo.GetVmsByStatus");
            // The status is sent as a raw Int32, so callers pass the numeric status value.
            db.AddInParameter(command, "vm_status", DbType.Int32, vm_status);

            return command;
        }

        /// <summary>
        /// Returns the associated database parameter name for the input business entity property.
        /// </summary>
        /// <param name="dbParameter">The db parameter name.</param>
        /// <returns>The associated business entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only the name vm_status is known; any other name raised by the procedure throws
            // ArgumentException.
            switch (dbParameter)
            {
                case "vm_status":
                    // The business property name is the same as the database parameter name.
                    return "vm_status";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
