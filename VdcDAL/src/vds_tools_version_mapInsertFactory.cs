using System;
using System.Data;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Insert Factory for the vds_tools_version_map type object.
    /// </summary>
    internal class vds_tools_version_mapInsertFactory
        : IInsertFactory<vds_tools_version_map>
        , IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Contructs a command that is used to insert a record to the underlying repository.
        /// </summary>
        /// <param name="db">The data-base representative object.</param>
        /// <param name="vds_tools_version_map">The vds_tools_version_map argument to be inserted</param>
        /// <returns>The generated DbCommand</returns> 
        public DbCommand ConstructInsertCommand(Database db, vds_tools_version_map vds_tools_version_map)
        {
            // Create the empty command
            DbCommand command = db.GetStoredProcCommand("dbo.Insertvds_tools_version_map");

            // Add the parameters to the command object
            db.AddInParameter(command, "storage_domain_id", DbType.Guid, vds_tools_version_map.storage_domain_id);
            // The tools version is sent as Int32.
            db.AddInParameter(command, "tools_version", DbType.Int32, vds_tools_version_map.tools_version);
            // The cluster version is stored as its ToString text, so a null cluster_version throws
            // NullReferenceException while the command is being built.
            db.AddInParameter(command, "cluster_version", DbType.String, vds_tools_version_map.cluster_version.ToString());

            // Nothing is read back from the procedure, which is why SetNewID below has an empty
            // body.
            return command;
        }

        /// <summary>
        /// Sets the new id fetched from the repository to the input vds_tools_version_map business entity id property.
        /// </summary>
        /// <param name="db">The data-base representative object.</param>
        /// <param name="command">The active command to be executed.</param>
        /// <param name="vds_tools_version_map">The vds_tools_version_map input argument to have its id set.</param>
        public void SetNewID(Database db, DbCommand command, vds_tools_version_map vds_tools_version_map)
        {
        }

        /// <summary>
        /// Returns the associated database parameter name for the input business entity property.
        /// </summary>
        /// <param name="dbParameter">The db parameter name.</param>
        /// <returns>The associated business entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Each of the three inserted parameters maps to the property of the same name; any
            // other name throws ArgumentException.
            switch (dbParameter)
            {
                // The business property name is the same as the database parameter name.
                case "storage_domain_id":
                    return "storage_domain_id";
                case "tools_version":
                    return "tools_version";
                case "cluster_version":
                    return "cluster_version";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
