/*
 * Turns the reader's current row into a LUN_storage_server_connection_map by copying the LUN_id
 * and storage_server_connection text columns. A column holding DB null is skipped, so that
 * property keeps whatever a new object starts with.
 */
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace VdcDAL
{
    internal class GetAllFromLUN_storage_server_connection_mapFactory : IDomainObjectFactory<LUN_storage_server_connection_map>
    {


        #region IDomainObjectFactory<LUN_storage_server_connection_map> Members

        public LUN_storage_server_connection_map Construct(IDataReader reader)
        {
            LUN_storage_server_connection_map retVal = new LUN_storage_server_connection_map();
            // GetOrdinal looks columns up by name, so column order in the result set does not
            // matter, but a missing column makes the call throw.
            int LUN_idColumn = reader.GetOrdinal("LUN_id");
            if (!reader.IsDBNull(LUN_idColumn))
            {
                retVal.LUN_id = reader.GetString(LUN_idColumn);
            }
            int storage_server_connectionColumn = reader.GetOrdinal("storage_server_connection");
            if (!reader.IsDBNull(storage_server_connectionColumn))
            {
                retVal.storage_server_connection = reader.GetString(storage_server_connectionColumn);
            }

            return retVal;
        }

        #endregion
    }
}
