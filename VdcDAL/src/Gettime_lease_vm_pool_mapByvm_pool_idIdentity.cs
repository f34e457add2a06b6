using VdcDAL.DbBroker.Generic;
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    /// <summary>
    /// Methods for identifying the name and value for a 
    /// Gettime_lease_vm_pool_mapByvm_pool_idIdentity SelectionFactory input parameter used to retrieve the records
    /// </summary>
    internal class Gettime_lease_vm_pool_mapByvm_pool_idIdentity
    {
			private System.Guid idField;
		private int vm_pool_idField;
	public Gettime_lease_vm_pool_mapByvm_pool_idIdentity(System.Guid id, int vm_pool_id)
	{
					this.idField = id;
						this.vm_pool_idField = vm_pool_id;
			}
	
			public System.Guid Id
		{
			get
			{
				return idField;
			}
			set
			{
				this.idField = value;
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
