/*
 * A plain pair of strings that links a LUN id to a storage server connection, with get/set
 * properties and no checks.
 */
namespace VdcDAL 
{
	public class LUN_storage_server_connection_map
	{
			private string lUN_idField;
			
			private string storage_server_connectionField;
		public LUN_storage_server_connection_map()
		{
		}
		/// <summary>
		/// Both values are stored as passed; nulls are accepted.
		/// </summary>
		public LUN_storage_server_connection_map(string lUN_id, string storage_server_connection)
		{
				this.lUN_idField = lUN_id;
				this.storage_server_connectionField = storage_server_connection;
		}
			public string LUN_id
			{
				get
				{
					return this.lUN_idField;
				}
				set
				{
					this.lUN_idField = value;
				}
			}
			public string storage_server_connection
			{
				get
				{
					return this.storage_server_connectionField;
				}
				set
				{
					this.storage_server_connectionField = value;
				}
			}
		}
    }
