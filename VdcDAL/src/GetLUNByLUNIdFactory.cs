/*
 * Builds one LUNs object from the current reader row, copying LUN_id, phisical_volume_id and
 * volume_group_id as strings when they are not DB null.
 */
using System.Text;
using System.Data;

namespace VdcDAL
{
    internal class GetLUNByLUNIdFactory : IDomainObjectFactory<LUNs>
    {
        #region IDomainObjectFactory Members

        public LUNs Construct(IDataReader reader)
        {
            LUNs LUNs = new LUNs();

            //Getting values from the IDataReader interface
            
        int LUN_id_ordinal = reader.GetOrdinal("LUN_id");
        // A null column leaves that property unset on the new object; each value is read with
        // GetString, so these columns must hold text.
        if (!reader.IsDBNull(LUN_id_ordinal))
        {
            LUNs.LUN_id = reader.GetString(LUN_id_ordinal);
        }
        int phisical_volume_id_ordinal = reader.GetOrdinal("phisical_volume_id");
        if (!reader.IsDBNull(phisical_volume_id_ordinal))
        {
            LUNs.phisical_volume_id = reader.GetString(phisical_volume_id_ordinal);
        }
        int volume_group_id_ordinal = reader.GetOrdinal("volume_group_id");
        if (!reader.IsDBNull(volume_group_id_ordinal))
        {
            LUNs.volume_group_id = reader.GetString(volume_group_id_ordinal);
        }
 

            return LUNs;
        }

        #endregion
    }
} 
