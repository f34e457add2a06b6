/*
 * Bundles an integer group id and a network name into one object. A selection factory that takes a
 * single argument can then receive both values. The constructor sets both fields, and the
 * properties let either be changed afterwards.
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
	internal class GetvmStaticByGroupIdAndNetworkIdentity
	{
		#region Data Members

		private int groupIdField;
		private string networkNameField;

		#endregion

		#region Constructors

		public GetvmStaticByGroupIdAndNetworkIdentity(int groupId, string networkName)
		{
			this.groupIdField = groupId;
			this.networkNameField = networkName;
		}

		#endregion

		#region Properties

		public int GroupId
		{
			get { return this.groupIdField;}
			set { this.groupIdField = value; }
		}
		public string NetworkName
		{
			get { return this.networkNameField;}
			set { this.networkNameField = value; }
		}

		#endregion
	}
}
