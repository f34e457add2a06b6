using System;
using System.Data;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Selection factory for GetVmByVmGuid
    /// </summary>
    internal class GetVmByVmGuidSelectionFactory
        : ISelectionFactory<System.Guid>
        , IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs a command according to the input parameters.
        /// </summary>
        /// <param name="db">The data-base representative object.</param>
        /// <param name="vm_guid">The vm_guid input parameter.</param>
        /// <returns>The generated DbCommand</returns> 
        public DbCommand ConstructSelectCommand(Database db, System.Guid vm_guid)
        {
            // Create the command and set its properties
            DbCommand command = db.GetStoredProcCommand("dbo.GetVmByVmGuid");
            // The parameter name must match the procedure's parameter and the case in the mapper
            // below.
            db.AddInParameter(command, "vm_guid", DbType.Guid, vm_guid);

            return command;
        }

        /// <summary>
        /// Returns the associated database parameter name for the input business entity property.
        /// </summary>
        /// <param name="dbParameter">The db parameter name.</param>
        /// <returns>The associated business entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Names map to themselves; any other name throws.
            switch (dbParameter)
            {
                case "vm_guid":
                    // The business property name is the same as the database parameter name.
                    return "vm_guid";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
