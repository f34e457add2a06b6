/*
 * Maps the current data reader row onto a new LUNs object, copying LUN_id, phisical_volume_id and
 * volume_group_id as strings. A NULL column skips its assignment. A column name missing from the
 * result makes GetOrdinal throw.
 */
using System.Data;
using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

namespace VdcDAL
{
	internal class GetAllFromLUNsFactory : IDomainObjectFactory<LUNs>
	{
		public LUNs Construct(IDataReader reader)
		{
			LUNs mappedObject = new LUNs();

			int LUN_id_index = reader.GetOrdinal("LUN_id");
			if (!reader.IsDBNull(LUN_id_index))
			{
				mappedObject.LUN_id = reader.GetString(LUN_id_index);
			}

			int phisical_volume_id_index = reader.GetOrdinal("phisical_volume_id");
			if (!reader.IsDBNull(phisical_volume_id_index))
			{
				mappedObject.phisical_volume_id = reader.GetString(phisical_volume_id_index);
			}
			int volume_group_id_index = reader.GetOrdinal("volume_group_id");
			if (!reader.IsDBNull(volume_group_id_index))
			{
				mappedObject.volume_group_id = reader.GetString(volume_group_id_index);
			}

			return mappedObject;
		}
	}
}
