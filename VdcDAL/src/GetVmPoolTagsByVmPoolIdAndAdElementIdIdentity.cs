using VdcDAL.DbBroker.Generic;
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    /// <summary>
    /// Methods for identifying the name and value for a 
    /// GetVmPoolTagsByVmPoolIdAndAdElementIdIdentity SelectionFactory input parameter used to retrieve the records
    /// </summary>
    internal class GetVmPoolTagsByVmPoolIdAndAdElementIdIdentity
    {
			private System.Guid ad_idField;
		private int vm_pool_idField;
	public GetVmPoolTagsByVmPoolIdAndAdElementIdIdentity(System.Guid ad_id, int vm_pool_id)
	{
					this.ad_idField = ad_id;
						this.vm_pool_idField = vm_pool_id;
			}
	
			public System.Guid Ad_id
		{
			get
			{
				return ad_idField;
			}
			set
			{
				this.ad_idField = value;
			}
		}
		
		public int Vm_pool_id
		{
			get
			{
				return vm_pool_idField;
			}
			set
			{
				this.vm_pool_idField = value;
			}
		}
		
		} 
}
