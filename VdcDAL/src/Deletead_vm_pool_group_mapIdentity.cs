/*
 * Holds a group Guid and an integer pool id, set together by the constructor and each replaceable
 * through a read-write property. It has no behavior beyond storing the pair.
 */
using System;

namespace VdcDAL
{
	internal class Deletead_vm_pool_group_mapIdentity
	{
		private System.Guid group_idField;
		private int vm_pool_idField;
		public Deletead_vm_pool_group_mapIdentity(System.Guid group_id, int vm_pool_id)
		{
			this.group_idField = group_id;
			this.vm_pool_idField = vm_pool_id;
		}
		public System.Guid Group_id
		{
			get
			{
				return this.group_idField;
			}
			set
			{
				this.group_idField = value;
			}
		}
		public int Vm_pool_id
		{
			get
			{
				return this.vm_pool_idField;
			}
			set
			{
				this.vm_pool_idField = value;
			}
		}
	}
}
