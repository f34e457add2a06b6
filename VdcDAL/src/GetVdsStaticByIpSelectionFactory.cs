using System;
using System.Data;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Selection factory for GetVdsStaticByIp
    /// </summary>
    internal class GetVdsStaticByIpSelectionFactory
        : ISelectionFactory<string>
        , IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs a command according to the input parameters.
        /// </summary>
        /// <param name="db">The data-base representative object.</param>
        /// <param name="ip">The ip input parameter.</param>
        /// <returns>The generated DbCommand</returns> 
        public DbCommand ConstructSelectCommand(Database db, string ip)
        {
            // Create the command and set its properties
            DbCommand command = db.GetStoredProcCommand("dbo.GetVdsStaticByIp");
            // The address is passed as plain text.
            db.AddInParameter(command, "ip", DbType.String, ip);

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
                // Only ip is recognized; any other name throws ArgumentException.
                case "ip":
                    // The business property name is the same as the database parameter name.
                    return "ip";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
