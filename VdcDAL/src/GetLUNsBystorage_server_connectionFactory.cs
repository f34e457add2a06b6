/*
 * Maps the current data-reader row to a LUNs object by reading the LUN_id, phisical_volume_id and
 * volume_group_id columns as strings. Each column is found by name, and a NULL leaves the matching
 * property as the LUNs constructor set it.
 */
using System.Data;
using System.Data.Common;
using System.Text;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    internal class GetLUNsBystorage_server_connectionFactory : IDomainObjectFactory<LUNs>
    {
        public LUNs Construct(IDataReader reader)
        {
            LUNs luns = new LUNs();

            int LUN_idIndex = reader.GetOrdinal("LUN_id");
            if (!reader.IsDBNull(LUN_idIndex))
            {
                luns.LUN_id = reader.GetString(LUN_idIndex);
            }
                    
            int phisical_volume_idIndex = reader.GetOrdinal("phisical_volume_id");
            if (!reader.IsDBNull(phisical_volume_idIndex))
            {
                luns.phisical_volume_id = reader.GetString(phisical_volume_idIndex);
            }
                    
            int volume_group_idIndex = reader.GetOrdinal("volume_group_id");
            if (!reader.IsDBNull(volume_group_idIndex))
            {
                luns.volume_group_id = reader.GetString(volume_group_idIndex);
            }
                    
            // The object is returned even when all three columns were NULL.
            return luns;

        }
    }
}
