/*
 * Pairs an image group id with a storage domain id. The parameterless form leaves both ids as
 * Guid.Empty.
 */
using System;

namespace VdcDAL
{
	public class image_group_storage_domain_map
	{
		private Guid storage_domain_idField;

		private Guid image_group_idField;

		public image_group_storage_domain_map()
		{
		}

		/// <summary>
		/// The argument order is image group, then storage domain, which is the reverse of the
		/// order the fields are declared in.
		/// </summary>
		public image_group_storage_domain_map(Guid image_group_id, Guid storage_domain_id)
		{
			this.image_group_idField = image_group_id;
			this.storage_domain_idField = storage_domain_id;
		}

		public Guid storage_domain_id
		{
			get
			{
				return this.storage_domain_idField;
			}
			set
			{
				this.storage_domain_idField = value;
			}
		}

		public Guid image_group_id
		{
			get
			{
				return this.image_group_idField;
			}
			set
			{
				this.image_group_idField = value;
			}
		}
	}
}
