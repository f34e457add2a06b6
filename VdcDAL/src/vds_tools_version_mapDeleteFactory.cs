/*
 * Builds the dbo.Deletevds_tools_version_map stored-procedure call, which identifies the row by
 * storage domain Guid, tools version number and cluster version. It also maps a parameter name
 * from a database error back to a property name. Repository.Remove runs the command and disposes
 * it.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class vds_tools_version_mapDeleteFactory : IDeleteFactory<vds_tools_version_map>, IDbToBusinessEntityNameMapper
    {

        #region IDeleteFactory<vds_tools_version_map> Members

        /// <summary>
        /// Unlike the Guid-keyed delete factories, this one takes the whole vds_tools_version_map
        /// and reads the three key properties from it.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, vds_tools_version_map vds_tools_version_map)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Deletevds_tools_version_map");
            db.AddInParameter(dbCommand, "storage_domain_id", DbType.Guid, vds_tools_version_map.storage_domain_id);
            db.AddInParameter(dbCommand, "tools_version", DbType.Int32, vds_tools_version_map.tools_version);
            // cluster_version is sent as the text its ToString returns, typed as a string, so it
            // must not be null; the procedure receives that text, not the object.
            db.AddInParameter(dbCommand, "cluster_version", DbType.String, vds_tools_version_map.cluster_version.ToString());
            return dbCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "storage_domain_id":
                    return "storage_domain_id";
                case "tools_version":
                    return "tools_version";
                case "cluster_version":
                    return "cluster_version";
                default:
                    // Only the three key names map, each to itself; any other name throws
                    // ArgumentException carrying that name.
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
}
