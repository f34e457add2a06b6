/*
 * Holds the Guid id and the integer vm_pool_id that identify one time-lease VM pool mapping; the
 * constructor sets both, and either can be changed later through its property.
 */
using System;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{   
	internal class Gettime_lease_vm_pool_mapByidIdentity  
	{
		private System.Guid idField;
		private int vm_pool_idField;
		
		public Gettime_lease_vm_pool_mapByidIdentity(System.Guid id,int vm_pool_id )
		{
			this.idField = id;
			this.vm_pool_idField = vm_pool_id;
		}
		
		public System.Guid Id {
			get { return this.idField; }
			set { this.idField = value; }
		}
		
		public int Vm_pool_id {
			get { return this.vm_pool_idField; }
			set { this.vm_pool_idField = value; }
		}
	}
}
