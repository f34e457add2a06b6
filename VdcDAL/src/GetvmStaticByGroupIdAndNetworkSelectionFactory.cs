/*
 * Builds the command for the dbo.GetvmStaticByGroupIdAndNetwork stored procedure from the group id
 * and network name carried by the identity object. It also maps those two parameter names back to
 * entity property names for error reporting.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	 internal class GetvmStaticByGroupIdAndNetworkSelectionFactory : ISelectionFactory<GetvmStaticByGroupIdAndNetworkIdentity>, IDbToBusinessEntityNameMapper
	{
		public GetvmStaticByGroupIdAndNetworkSelectionFactory()
		{
		}
		public DbCommand ConstructSelectCommand(Database db, GetvmStaticByGroupIdAndNetworkIdentity getvmStaticByGroupIdAndNetworkIdentity)
		{
			DbCommand command = db.GetStoredProcCommand("dbo.GetvmStaticByGroupIdAndNetwork");

			// Both values are always added, so a null NetworkName is still passed as a parameter
			// rather than left out.
			db.AddInParameter(command, "groupId", DbType.Int32, getvmStaticByGroupIdAndNetworkIdentity.GroupId);
			db.AddInParameter(command, "networkName", DbType.String, getvmStaticByGroupIdAndNetworkIdentity.NetworkName);
			return command;
		}

		/// <summary>
		/// Returns each known parameter name unchanged. The match is exact and case-sensitive, so
		/// "GroupId" or any unknown name throws ArgumentException with that name as the parameter
		/// name.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case ("groupId"):
					return ("groupId");
				case ("networkName"):
					return ("networkName");
				default:
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,	GenericResources.InvalidParameterName), dbParameter);
			}
		}
	}
}
