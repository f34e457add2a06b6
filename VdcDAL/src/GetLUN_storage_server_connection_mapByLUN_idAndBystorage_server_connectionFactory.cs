/*
 * Maps the current reader row to a LUN_storage_server_connection_map, reading the LUN_id and
 * storage_server_connection columns as strings.
 */
using System.Text;
using System.Data;

namespace VdcDAL
{
    internal class GetLUN_storage_server_connection_mapByLUN_idAndBystorage_server_connectionFactory : IDomainObjectFactory<LUN_storage_server_connection_map>
    {
        #region IDomainObjectFactory Members

        public LUN_storage_server_connection_map Construct(IDataReader reader)
        {
            LUN_storage_server_connection_map LUN_storage_server_connection_map = new LUN_storage_server_connection_map();

            //Getting values from the IDataReader interface
            
        int LUN_id_ordinal = reader.GetOrdinal("LUN_id");
        // Both columns are looked up by name; a missing column throws from GetOrdinal, while a DB
        // null just skips the assignment and keeps the new object's initial value.
        if (!reader.IsDBNull(LUN_id_ordinal))
        {
            LUN_storage_server_connection_map.LUN_id = reader.GetString(LUN_id_ordinal);
        }
        int storage_server_connection_ordinal = reader.GetOrdinal("storage_server_connection");
        if (!reader.IsDBNull(storage_server_connection_ordinal))
        {
            // Read as text with GetString, like LUN_id above.
            LUN_storage_server_connection_map.storage_server_connection = reader.GetString(storage_server_connection_ordinal);
        }
 

            return LUN_storage_server_connection_map;
        }

        #endregion
    }
} 
