using System;

namespace VdcDAL
{
    /// <summary>
    /// Generated class for processing DeleteLUN_storage_server_connection_map stored procedure
    /// </summary>
    internal class DeleteLUN_storage_server_connection_mapIdentity
    {
        /// <summary>
        /// Both keys are strings; null is stored as is.
        /// </summary>
        private string lUN_idField;

        private string storage_server_connectionField;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="lUN_id">Corresponds to database parameter: @LUN_id, Data type: System.String</param>
        /// <param name="storage_server_connection">Corresponds to database parameter: @storage_server_connection, Data type: System.String</param>
        public DeleteLUN_storage_server_connection_mapIdentity(string lUN_id, string storage_server_connection)
        {
            // No validation is made on either string.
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

        public string Storage_server_connection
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
// END class DeleteLUN_storage_server_connection_mapIdentity
}
