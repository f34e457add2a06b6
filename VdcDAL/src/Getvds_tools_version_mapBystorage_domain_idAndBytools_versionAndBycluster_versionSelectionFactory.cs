/*
 * Builds the stored-procedure command that selects a tools version mapping matching a storage
 * domain id, a tools version and a cluster version, all taken from a vds_tools_version_map used as
 * the query key. It also maps those three parameter names back to properties for error reporting.
 */
using System.Data;

using System;
using VdcDAL.DbBroker.Generic;
using VdcDAL;

namespace VdcDAL
{
    #region GetToolsVersionMapBySPAndToolsAndClusterVersionIdSelectionFactory
    internal class Getvds_tools_version_mapBystorage_domain_idAndBytools_versionAndBycluster_versionSelectionFactory 
        : ISelectionFactory<vds_tools_version_map>, IDbToBusinessEntityNameMapper
    {

        public System.Data.Common.DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, vds_tools_version_map vds_tools_version_map)
        {
            System.Data.Common.DbCommand cmd = db.GetStoredProcCommand("dbo.Getvds_tools_ver_mapBystorage_poolAndtools_verAndvds_min_ver");
            // The storage domain id goes as a Guid and tools_version as Int32, under the names the
            // mapper below lists.
            db.AddInParameter(cmd, "storage_domain_id", DbType.Guid, vds_tools_version_map.storage_domain_id);
            db.AddInParameter(cmd, "tools_version", DbType.Int32, vds_tools_version_map.tools_version);
            // cluster_version is sent as the text from its ToString call, not as a typed value, so
            // the procedure receives and compares it as a string.
            db.AddInParameter(cmd, "cluster_version", DbType.String, vds_tools_version_map.cluster_version.ToString());

            return cmd;
        }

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
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
    #endregion
}
