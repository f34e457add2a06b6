/*
 * Turns the reader's current row into a tags_vds_map, reading both tag_id and vds_id as Int32. A
 * DB null column is skipped, so that property keeps its initial value.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace VdcDAL
{
    internal class Gettags_vds_mapByTagNameFactory : IDomainObjectFactory<tags_vds_map>
    {


        #region IDomainObjectFactory<tags_vds_map> Members

        public tags_vds_map Construct(IDataReader reader)
        {
            tags_vds_map retVal = new tags_vds_map();
            int tag_idColumn = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(tag_idColumn))
            {
                retVal.tag_id = reader.GetInt32(tag_idColumn);
            }
            int vds_idColumn = reader.GetOrdinal("vds_id");
            if (!reader.IsDBNull(vds_idColumn))
            {
                retVal.vds_id = reader.GetInt32(vds_idColumn);
            }

            return retVal;
        }

        #endregion
    }
}
