using VdcDAL.DbBroker.Generic;
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    /// <summary>
    /// Methods for identifying the name and value for a 
    /// Getroles_relationsByrole_container_idAndByrole_idIdentity SelectionFactory input parameter used to retrieve the records
    /// </summary>
    internal class Getroles_relationsByrole_container_idAndByrole_idIdentity
    {
			private System.Guid role_container_idField;
		private System.Guid role_idField;
	public Getroles_relationsByrole_container_idAndByrole_idIdentity(System.Guid role_container_id, System.Guid role_id)
	{
					this.role_container_idField = role_container_id;
						this.role_idField = role_id;
			}
	
			public System.Guid Role_container_id
		{
			get
			{
				return role_container_idField;
			}
			set
			{
				this.role_container_idField = value;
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
