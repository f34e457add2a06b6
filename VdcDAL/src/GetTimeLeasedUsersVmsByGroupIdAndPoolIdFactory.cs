/*
 * Maps one reader row to a tags_vm_map that links a tag id to a VM Guid and an integer
 * DefaultDisplayType. Each column is copied only when it is not DBNull, so a null leaves the new
 * object's value in place.
 */
using System.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    class GetTimeLeasedUsersVmsByGroupIdAndPoolIdFactory : IDomainObjectFactory<tags_vm_map>
	{
		#region IDomainObjectFactory<tags_vm_map> Members

		public tags_vm_map Construct(IDataReader reader)
		{
			tags_vm_map tags_vm_map = new tags_vm_map();

			int ordinal;

            ordinal = reader.GetOrdinal("tag_id");
            if (!reader.IsDBNull(ordinal))
            {
                tags_vm_map.tag_id = reader.GetInt32(ordinal);
            }
            ordinal = reader.GetOrdinal("vm_id");
            if (!reader.IsDBNull(ordinal))
            {
                // vm_id is the only column read as a Guid; the other two are read as 32-bit
                // integers.
                tags_vm_map.vm_id = reader.GetGuid(ordinal);
            }
            ordinal = reader.GetOrdinal("DefaultDisplayType");
            if (!reader.IsDBNull(ordinal)) { if (!reader.IsDBNull(ordinal))
            {
                tags_vm_map.DefaultDisplayType = reader.GetInt32(ordinal);
            }
 }

			return tags_vm_map;
		}
		#endregion
	}
}
