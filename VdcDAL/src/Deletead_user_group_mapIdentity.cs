/*
 * Holds a pair of Guids, group_id and user_id. The constructor sets both together, and each can
 * later be replaced through its read-write property; the class does nothing else.
 */
using System;

namespace VdcDAL
{
	internal class Deletead_user_group_mapIdentity
	{
		private System.Guid group_idField;
		private System.Guid user_idField;
		public Deletead_user_group_mapIdentity(System.Guid group_id, System.Guid user_id)
		{
			this.group_idField = group_id;
			this.user_idField = user_id;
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
		public System.Guid User_id
		{
			get
			{
				return this.user_idField;
			}
			set
			{
				this.user_idField = value;
			}
		}
	}
}
