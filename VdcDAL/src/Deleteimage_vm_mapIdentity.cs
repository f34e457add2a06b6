/*
 * Holds an image Guid and a vm Guid, set together by the constructor and each replaceable through
 * a read-write property. It has no other behavior.
 */
using System;

namespace VdcDAL
{
	internal class Deleteimage_vm_mapIdentity
	{
		private System.Guid image_idField;
		private System.Guid vm_idField;
		public Deleteimage_vm_mapIdentity(System.Guid image_id, System.Guid vm_id)
		{
			this.image_idField = image_id;
			this.vm_idField = vm_id;
		}
		public System.Guid Image_id
		{
			get
			{
				return this.image_idField;
			}
			set
			{
				this.image_idField = value;
			}
		}
		public System.Guid Vm_id
		{
			get
			{
				return this.vm_idField;
			}
			set
			{
				this.vm_idField = value;
			}
		}
	}
}
