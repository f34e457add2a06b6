/*
 * Turns the current row of a data reader into a vds_tools_version_map object. It reads the storage
 * domain guid and the integer tools version, and parses the cluster version text into a
 * System.Version. Null columns leave their property at its default. Two other factories inherit
 * this mapping unchanged.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;


namespace VdcDAL
{
	 internal class GetAllFromvds_tools_version_mapFactory : IDomainObjectFactory<vds_tools_version_map>
	{
		public vds_tools_version_map Construct(IDataReader reader)
		{
			vds_tools_version_map vds_tools_version_map = new vds_tools_version_map();
			int storage_domain_idIndex = reader.GetOrdinal("storage_domain_id");
			if (!reader.IsDBNull(storage_domain_idIndex))
			{
				vds_tools_version_map.storage_domain_id = reader.GetGuid(storage_domain_idIndex);
			}
			int tools_versionIndex = reader.GetOrdinal("tools_version");
			if (!reader.IsDBNull(tools_versionIndex))
			{
				vds_tools_version_map.tools_version = reader.GetInt32(tools_versionIndex);
			}
			int cluster_versionIndex = reader.GetOrdinal("cluster_version");
			// When the column is null, cluster_version keeps its default value.
			if(!reader.IsDBNull(cluster_versionIndex))
				if (!reader.IsDBNull(cluster_versionIndex))
				{
					// Version parsing needs two to four numeric parts separated by dots. For
					// example, "2.2" gives Major 2 and Minor 2. Text such as "2" or "2.x" makes
					// the constructor throw, and no row object is returned.
					vds_tools_version_map.cluster_version = new Version(reader.GetString(cluster_versionIndex));
				}
			return vds_tools_version_map;
		}
	}
}
