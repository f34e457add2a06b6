using System;
using System.Data;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Selection factory for GetRunningVmsByStorageDomainId
    /// </summary>
    internal class GetRunningVmsByStorageDomainIdSelectionFactory
        : ISelectionFactory<System.Guid>
        , IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs a command according to the input parameters.
        /// </summary>
        /// <param name="db">The data-base representative object.</param>
        /// <param name="storage_domain_id">The storage_domain_id input parameter.</param>
        /// <returns>The generated DbCommand</returns> 
        public DbCommand ConstructSelectCommand(Database db, System.Guid storage_domain_id)
        {
            // Create the command and set its properties
            DbCommand command = db.GetStoredProcCommand("dbo.GetRunningVmsByStorageDomainId");
            // Same parameter as GetVmsByStorageDomainId; only the procedure differs.
            db.AddInParameter(command, "storage_domain_id", DbType.Guid, storage_domain_id);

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
                // Only storage_domain_id is recognized; any other name throws ArgumentException.
                case "storage_domain_id":
                    // The business property name is the same as the database parameter name.
                    return "storage_domain_id";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
