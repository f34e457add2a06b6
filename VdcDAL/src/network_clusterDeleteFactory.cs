/*
 * Builds the delete command for dbo.Deletenetwork_cluster from an identity that holds both keys.
 * It passes cluster_id as an Int32 and network_id as a Guid. It also maps the two parameter names
 * back to property names for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	internal class network_clusterDeleteFactory : IDeleteFactory<Deletenetwork_clusterIdentity>, IDbToBusinessEntityNameMapper
	{
		public network_clusterDeleteFactory()
		{}
		public DbCommand ConstructDeleteCommand(Database db, Deletenetwork_clusterIdentity deletenetwork_clusterIdentity)
		{
			DbCommand dbCommand = db.GetStoredProcCommand("dbo.Deletenetwork_cluster");
			// Both keys are always sent, so the procedure receives the full cluster and network
			// pair together.
			db.AddInParameter(dbCommand, "cluster_id", DbType.Int32, deletenetwork_clusterIdentity.Cluster_id);
			db.AddInParameter(dbCommand, "network_id", DbType.Guid, deletenetwork_clusterIdentity.Network_id);
			return dbCommand;
		}
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
				{
					case "cluster_id":
						return "cluster_id";
					case "network_id":
						return "network_id";
				}
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
		}
	}
}
