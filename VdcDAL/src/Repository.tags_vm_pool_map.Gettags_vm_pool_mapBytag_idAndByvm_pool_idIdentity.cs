/*
 * Bundles an integer tag id and an integer vm pool id into one object. A selection factory that
 * takes a single argument can then receive both values. The constructor sets both fields, and the
 * properties allow later changes.
 */
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;


namespace VdcDAL
{
	internal class Gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity
	{
		#region Data Members

		private int tag_idField;
		private int vm_pool_idField;

		#endregion

		#region Constructors

		public Gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity(int tag_id, int vm_pool_id)
		{
			this.tag_idField = tag_id;
			this.vm_pool_idField = vm_pool_id;
		}

		#endregion

		#region Properties

		public int Tag_id
		{
			get { return this.tag_idField;}
			set { this.tag_idField = value; }
		}
		public int Vm_pool_id
		{
			get { return this.vm_pool_idField;}
			set { this.vm_pool_idField = value; }
		}

		#endregion
	}
}
