using VdcDAL.DbBroker.Generic;
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    /// <summary>
    /// Methods for identifying the name and value for a 
    /// GetPermissionsByRoleIdAndAdElementIdIdentity SelectionFactory input parameter used to retrieve the records
    /// </summary>
    internal class GetPermissionsByRoleIdAndAdElementIdIdentity
    {
			private System.Guid ad_element_idField;
		private System.Guid role_idField;
	public GetPermissionsByRoleIdAndAdElementIdIdentity(System.Guid ad_element_id, System.Guid role_id)
	{
					this.ad_element_idField = ad_element_id;
						this.role_idField = role_id;
			}
	
			public System.Guid Ad_element_id
		{
			get
			{
				return ad_element_idField;
			}
			set
			{
				this.ad_element_idField = value;
			}
		}
		
		public System.Guid Role_id
		{
			get
			{
				return role_idField;
			}
			set
			{
				this.role_idField = value;
			}
		}
		
		} 
}
