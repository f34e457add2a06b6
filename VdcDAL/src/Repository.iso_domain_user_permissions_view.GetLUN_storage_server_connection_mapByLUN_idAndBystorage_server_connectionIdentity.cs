/*
 * Bundles two string keys, a LUN id and a storage server connection, into one object. A selection
 * factory that takes a single argument can then receive both values. The constructor sets both
 * fields, and the properties allow later changes.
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
	internal class GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity
	{
		#region Data Members

		private string lUN_idField;
		private string storage_server_connectionField;

		#endregion

		#region Constructors

		public GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionIdentity(string lUN_id, string storage_server_connection)
		{
			this.lUN_idField = lUN_id;
			this.storage_server_connectionField = storage_server_connection;
		}

		#endregion

		#region Properties

		public string LUN_id
		{
			get { return this.lUN_idField;}
			set { this.lUN_idField = value; }
		}
		public string Storage_server_connection
		{
			get { return this.storage_server_connectionField;}
			set { this.storage_server_connectionField = value; }
		}

		#endregion
	}
}
