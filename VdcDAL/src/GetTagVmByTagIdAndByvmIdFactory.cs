using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlClient;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// Class to construct tags_vm_map business objects for calls to the GetTagVmByTagIdAndByvmId stored procedure.
	/// </summary>
	internal class GetTagVmByTagIdAndByvmIdFactory : IDomainObjectFactory<tags_vm_map>
	{
		/// <summary>
		/// Each column is read only when not DBNull, so a null column leaves the property at its
		/// default; a missing column makes GetOrdinal throw.
		/// </summary>
		public tags_vm_map Construct(IDataReader reader)
		{
			// descriptive boundary - do NOT change or remove
			tags_vm_map tags_vm_map = new tags_vm_map();
			int ord0 = reader.GetOrdinal("tag_id");
			if (!reader.IsDBNull(ord0))
			{
				tags_vm_map.tag_id = reader.GetInt32(ord0);
			}
			int ord1 = reader.GetOrdinal("vm_id");
			if (!reader.IsDBNull(ord1))
			{
				// vm_id is read as a Guid, so the column must be a uniqueidentifier or GetGuid
				// throws.
				tags_vm_map.vm_id = reader.GetGuid(ord1);
			}
			int ord2 = reader.GetOrdinal("DefaultDisplayType");
			if (!reader.IsDBNull(ord2))
			{
				tags_vm_map.DefaultDisplayType = reader.GetInt32(ord2);
			}
			return tags_vm_map;
		}
	}
}
