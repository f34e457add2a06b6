/*
 * Holds the tag id and VM id used as input when selecting a tag to VM mapping, together with a
 * separate optional display type.
 */
using VdcDAL.DbBroker.Generic;
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    /// <summary>
    /// Methods for identifying the name and value for a 
    /// GetTagVmByTagIdAndByvmIdIdentity SelectionFactory input parameter used to retrieve the records
    /// </summary>
    internal class GetTagVmByTagIdAndByvmIdIdentity
    {
			private System.Int32 tag_idField;
				private System.Guid vm_idField;
		/// <summary>
		/// The constructor does not set this, so it stays null until DefaultDisplayType is
		/// assigned.
		/// </summary>
		private System.Nullable<System.Int32> DefaultDisplayTypeField;
	/// <summary>
	/// Takes both key values up front; the properties below can still change them afterward.
	/// </summary>
	public GetTagVmByTagIdAndByvmIdIdentity(System.Int32 tag_id, System.Guid vm_id)
	{
					this.tag_idField = tag_id;
						this.vm_idField = vm_id;
			}
	
			public System.Int32 Tag_id
		{
			get
			{
				return tag_idField;
			}
			set
			{
				this.tag_idField = value;
			}
		}
		
				public System.Guid Vm_id
		{
			get
			{
				return vm_idField;
			}
			set
			{
				this.vm_idField = value;
			}
		}
		
		public System.Nullable<System.Int32> DefaultDisplayType 
		{
			get
			{
				return DefaultDisplayTypeField;
			}
			set
			{
				this.DefaultDisplayTypeField = value;
			}
		}
	} 
}
