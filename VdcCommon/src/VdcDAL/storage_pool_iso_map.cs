/*
 * Links a storage domain id to a storage pool id, with a nullable owner and a nullable status. The
 * owner starts as Unknown and the status starts null unless the three-argument constructor sets
 * it.
 */
using System;
using System.Runtime.Serialization;

namespace VdcDAL
{
	[DataContract]
	public class storage_pool_iso_map
	{
		[DataMember]
		private Guid storage_idField;

		[DataMember]
		private Nullable<Guid> storage_pool_idField;

		/// <summary>
		/// A public field that owner also exposes. Data-contract deserialization skips
		/// initializers, so a missing member leaves it null rather than Unknown.
		/// </summary>
		[DataMember]
		public Nullable<StorageDomainOwnerType> ownerField = StorageDomainOwnerType.Unknown;

		public Nullable<StorageDomainOwnerType> owner
		{
			get
			{
				return this.ownerField;
			}
			set
			{
				this.ownerField = value;
			}
		}

		[DataMember]
		public Nullable<StorageDomainStatus> status
		{
			get;
			set;
		}

		public Guid storage_id
		{
			get
			{
				return this.storage_idField;
			}
			set
			{
				this.storage_idField = value;
			}
		}

		public Nullable<Guid> storage_pool_id
		{
			get
			{
				return this.storage_pool_idField;
			}
			set
			{
				this.storage_pool_idField = value;
			}
		}

		public storage_pool_iso_map()
		{
		}

		/// <summary>
		/// The Guid pool id converts to Nullable implicitly, so this constructor never leaves the
		/// pool id null.
		/// </summary>
		public storage_pool_iso_map(Guid storage_id, Guid storage_pool_id, StorageDomainStatus status)
		{
			this.storage_idField = storage_id;
			this.storage_pool_idField = storage_pool_id;
			this.status = status;
		}
	}
}
