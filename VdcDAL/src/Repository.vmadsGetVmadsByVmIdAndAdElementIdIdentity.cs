/*
 * Bundles an ad id guid, a vm id guid and an optional default display type into one object. A
 * single-argument selection factory can then receive them together. The constructor sets only the
 * two guids.
 */
using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;


namespace VdcDAL
{
	internal class GetVmadsByVmIdAndAdElementIdIdentity
	{
		#region Data Members

		private Guid ad_idField;
		private Guid vm_idField;
		/// <summary>
		/// The constructor does not set this field, so it stays null until the DefaultDisplayType
		/// property is assigned.
		/// </summary>
		private System.Nullable<int> DefaultDisplayTypeField;

		#endregion

		#region Constructors

		public GetVmadsByVmIdAndAdElementIdIdentity(Guid ad_id, Guid vm_id)
		{
			this.ad_idField = ad_id;
			this.vm_idField = vm_id;
		}

		#endregion

		#region Properties

		public Guid ad_id
		{
			get { return this.ad_idField;}
			set { this.ad_idField = value; }
		}
		public Guid Vm_id
		{
			get { return this.vm_idField;}
			set { this.vm_idField = value; }
		}
		public System.Nullable<int> DefaultDisplayType
		{
			get { return this.DefaultDisplayTypeField;}
			set { this.DefaultDisplayTypeField = value; }
		}

		#endregion
	}
}
