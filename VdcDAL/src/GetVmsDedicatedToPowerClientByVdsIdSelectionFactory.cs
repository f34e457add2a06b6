using System;
using System.Data;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Selection factory for GetVmsDedicatedToPowerClientByVdsId
    /// </summary>
    internal class GetVmsDedicatedToPowerClientByVdsIdSelectionFactory
        : ISelectionFactory<int>
        , IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs a command according to the input parameters.
        /// </summary>
        /// <param name="db">The data-base representative object.</param>
        /// <param name="dedicated_for_vds">The dedicated_for_vds input parameter.</param>
        /// <returns>The generated DbCommand</returns> 
        public DbCommand ConstructSelectCommand(Database db, int dedicated_for_vds)
        {
            // Create the command and set its properties
            DbCommand command = db.GetStoredProcCommand("dbo.GetVmsDedicatedToPowerClientByVdsId");
            // The database parameter is dedicated_vm_for_vds, which differs from the C# argument
            // name dedicated_for_vds.
            db.AddInParameter(command, "dedicated_vm_for_vds", DbType.Int32, dedicated_for_vds);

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
                // The case uses the database name dedicated_vm_for_vds, not the C# argument name.
                case "dedicated_vm_for_vds":
                    // The business property name is the same as the database parameter name.
                    return "dedicated_vm_for_vds";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
