using VdcDAL.DbBroker.Generic;
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    /// <summary>
    /// Methods for identifying the name and value for a 
    /// GetUserVmByUserIdAndByVmGuidIdentity SelectionFactory input parameter used to retrieve the records
    /// </summary>
    internal class GetUserVmByUserIdAndByVmGuidIdentity
    {
			private System.Guid user_idField;
		private System.Guid vm_guidField;
	public GetUserVmByUserIdAndByVmGuidIdentity(System.Guid user_id, System.Guid vm_guid)
	{
					this.user_idField = user_id;
						this.vm_guidField = vm_guid;
			}
	
			public System.Guid User_id
		{
			get
			{
				return user_idField;
			}
			set
			{
				this.user_idField = value;
			}
		}
		
		public System.Guid Vm_guid
		{
			get
			{
				return vm_guidField;
			}
			set
			{
				this.vm_guidField = value;
			}
		}
		
		} 
}
