using System.Data;
using System.Data.Common;

using System.Linq.Expressions;

using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a factory for GetLUNsByVolumeGroupId.
    /// </summary>
    internal class GetLUNsByVolumeGroupIdFactory : IDomainObjectFactory<LUNs>
    {
        /// <summary>
        /// Constructs an instance of <see cref="LUNs" /> using the given data reader.
        /// </summary>
        /// <param name="reader">an instance of <see cref="DataReader" />.</param>
        /// <returns>an instance of LUNs.</returns>
        public LUNs Construct(IDataReader reader)
        {
            // All three columns are read as strings; null columns leave the properties unset.
            LUNs getLUNsByVolumeGroupId = new LUNs();

            int ordinal = 0;

            ordinal = reader.GetOrdinal("LUN_id");
            if (!reader.IsDBNull(ordinal))
            {
                getLUNsByVolumeGroupId.LUN_id = reader.GetString(ordinal);
            }
            // The column and property name phisical_volume_id must be spelled exactly as here to
            // match the result set.
            ordinal = reader.GetOrdinal("phisical_volume_id");
            if (!reader.IsDBNull(ordinal))
            {
                getLUNsByVolumeGroupId.phisical_volume_id = reader.GetString(ordinal);
            }
            ordinal = reader.GetOrdinal("volume_group_id");
            if (!reader.IsDBNull(ordinal))
            {
                getLUNsByVolumeGroupId.volume_group_id = reader.GetString(ordinal);
            }
            return getLUNsByVolumeGroupId;
        }
    }
}
