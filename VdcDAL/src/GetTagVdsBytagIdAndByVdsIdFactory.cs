using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a factory for GetTagVdsBytagIdAndByVdsId.
    /// </summary>
    internal class GetTagVdsBytagIdAndByVdsIdFactory : IDomainObjectFactory<tags_vds_map>
    {
        /// <summary>
        /// Constructs an instance of <see cref="tags_vds_map" /> using the given data reader.
        /// </summary>
        /// <param name="reader">an instance of <see cref="DataReader" />.</param>
        /// <returns>an instance of tags_vds_map.</returns>
        public tags_vds_map Construct(IDataReader reader)
        {
            // Both ids are read as Int32, so the procedure must return int columns or GetInt32
            // throws.
            tags_vds_map getTagVdsByTagIdAndVdsId = new tags_vds_map();

            int ordinal = 0;

            // A null tag_id or vds_id leaves that property at its default.
            ordinal = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(ordinal))
            {
                getTagVdsByTagIdAndVdsId.tag_id = reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("vds_id");
            if (!reader.IsDBNull(ordinal))
            {
                getTagVdsByTagIdAndVdsId.vds_id = reader.GetInt32(ordinal);
            }
            return getTagVdsByTagIdAndVdsId;
        }
    }
}
