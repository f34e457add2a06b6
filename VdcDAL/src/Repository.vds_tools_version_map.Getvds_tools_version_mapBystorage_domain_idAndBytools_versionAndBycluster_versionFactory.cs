/*
 * Reuses the GetAllFromvds_tools_version_mapFactory row mapping unchanged, under a separate name
 * for the lookup by domain, tools version and cluster version.
 */
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;


namespace VdcDAL
{
	 internal class Getvds_tools_version_mapBystorage_domain_idAndBytools_versionAndBycluster_versionFactory : GetAllFromvds_tools_version_mapFactory
	{
	}
}
