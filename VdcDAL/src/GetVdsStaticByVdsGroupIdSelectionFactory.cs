using System;
using System.Data;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Selection factory for GetVdsStaticByVdsGroupId
    /// </summary>
    internal class GetVdsStaticByVdsGroupIdSelectionFactory
        : ISelectionFactory<int>
        , IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs a command according to the input parameters.
        /// </summary>
        /// <param name="db">The data-base representative object.</param>
        /// <param name="vds_group_id">The vds_group_id input parameter.</param>
        /// <returns>The generated DbCommand</returns> 
        public DbCommand ConstructSelectCommand(Database db, int vds_group_id)
        {
            // Create the command and set its properties
            DbCommand command = db.GetStoredProcCommand("dbo.GetVdsStaticByVdsGroupId");
            // The parameter name must match the procedure and the mapper case below.
            db.AddInParameter(command, "vds_group_id", DbType.Int32, vds_group_id);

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
                // Only vds_group_id is recognized; any other name throws ArgumentException.
                case "vds_group_id":
                    // The business property name is the same as the database parameter name.
                    return "vds_group_id";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
