using System;
using System.Data;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Selection factory for GetVmsByVmTemplateGuid
    /// </summary>
    internal class GetVmsByVmTemplateGuidSelectionFactory
        : ISelectionFactory<System.Guid>
        , IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs a command according to the input parameters.
        /// </summary>
        /// <param name="db">The data-base representative object.</param>
        /// <param name="vmt_guid">The vmt_guid input parameter.</param>
        /// <returns>The generated DbCommand</returns> 
        public DbCommand ConstructSelectCommand(Database db, System.Guid vmt_guid)
        {
            // Create the command and set its properties
            DbCommand command = db.GetStoredProcCommand("dbo.GetVmsByVmtGuid");
            // The procedure name is GetVmsByVmtGuid, not the class's GetVmsByVmTemplateGuid; the
            // string must match the database.
            db.AddInParameter(command, "vmt_guid", DbType.Guid, vmt_guid);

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
                // Only vmt_guid is recognized; any other name throws ArgumentException.
                case "vmt_guid":
                    // The business property name is the same as the database parameter name.
                    return "vmt_guid";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
