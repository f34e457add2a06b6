using System;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    /// <summary>
	/// Provides support for creating an <see cref="DbCommand" /> that selects
	/// a list of <b>vm</b> based on a business condition.
	/// </summary>
	internal class GetAllFromVmStaticSelectionFactory: ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
	{
        /// <summary>
        /// Constructs a select command using the given parameters.
        /// </summary>
        /// <param name="db">
        /// The database from which the command should be retrieved.
        /// </param>
        /// <returns>
        /// A <see cref="DbCommand" /> that selects a list of vm.
        /// </returns>
		#region ISelectionFactory Members
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
		{	
            // The procedure takes no parameters, so the identity argument is ignored.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromVmStatic");

			return dbCommand;
		}

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			// With no parameters, every name is unknown, so a validation error that names a
			// parameter always throws here.
			throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
		}
		#endregion
	}

    /// <summary>
	/// Provides support for creating an <see cref="DbCommand" /> that selects
	/// a <b>vm</b> based on a business predicate.
	/// </summary>
	internal class GetVmStaticByVmGuidSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
	{
        /// <summary>
        /// Constructs a select command using the given parameters.
        /// </summary>
        /// <param name="db">
        /// The database from which the command should be retrieved.
        /// </param>
        /// <param name="vm_guid">
        /// An <see cref="Guid" /> representing 
        /// the vm_guid of the row to be selected.
        /// </param>
        /// <returns>
        /// A <see cref="DbCommand" /> that selects a VM Static.
        /// </returns>
		#region ISelectionFactory Members
        public DbCommand ConstructSelectCommand(Database db, Guid vm_guid)
		{	
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVmStaticByVmGuid");
            // The parameter name "vm_guid" must match the case label in
            // MapDbParameterToBusinessEntityProperty.
            db.AddInParameter(dbCommand, "vm_guid", DbType.Guid, vm_guid);
			return dbCommand;
		}

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case "vm_guid":
					return "vm_guid";
			}

			throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
		}
		#endregion
	}

    /// <summary>
	/// Provides support for creating an <see cref="DbCommand" /> that selects
	/// a <b>vm</b> based on a business predicate.
	/// </summary>
	internal class GetVmStaticByNameSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
	{
        /// <summary>
        /// Constructs a select command using the given parameters.
        /// </summary>
        /// <param name="db">
        /// The database from which the command should be retrieved.
        /// </param>
        /// <param name="vm_name">
        /// An <see cref="string" /> representing 
        /// the name of the row to be selected.
        /// </param>
        /// <returns>
        /// A <see cref="DbCommand" /> that selects a VM Static.
        /// </returns>
		#region ISelectionFactory Members
        public DbCommand ConstructSelectCommand(Database db, string vm_name)
		{	
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVmStaticByName");
            // The procedure parameter is "vm_name", not "name", and the mapper below uses the same
            // key.
            db.AddInParameter(dbCommand, "vm_name", DbType.String, vm_name);
			return dbCommand;
		}

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case "vm_name":
					return "vm_name";
			}

			throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
		}
		#endregion
    }

    /// <summary>
	/// Provides support for creating an <see cref="DbCommand" /> that selects
	/// a <b>vm</b> based on a business predicate.
	/// </summary>
	internal class GetVmStaticByVdsGroupSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
	{
        /// <summary>
        /// Constructs a select command using the given parameters.
        /// </summary>
        /// <param name="db">
        /// The database from which the command should be retrieved.
        /// </param>
        /// <param name="vds_group_id">
        /// An <see cref="Int32" /> representing 
        /// the vds_group_id of the row to be selected.
        /// </param>
        /// <returns>
        /// A <see cref="DbCommand" /> that selects a VM Static.
        /// </returns>
		#region ISelectionFactory Members
        public DbCommand ConstructSelectCommand(Database db, Int32 vds_group_id)
		{
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetVmStaticByVdsGroup");
            // The parameter name "vds_group_id" must match the case label in the mapper below.
            db.AddInParameter(dbCommand, "vds_group_id", DbType.Int32, vds_group_id);
			return dbCommand;
		}

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
		    switch (dbParameter)
			{
				case "vds_group_id":
					return "vds_group_id";
			}

			throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
		}
		#endregion
    }
}
