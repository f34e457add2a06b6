using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    /// <summary>
	/// Provides support for creating an <see cref="DbCommand" /> that selects
	/// a list of <b>ad_groups</b> based on a business condition.
	/// </summary>
	internal class GetAllFromad_groupsSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
	{
        /// <summary>
        /// Constructs a select command using the given parameters.
        /// </summary>
        /// <param name="db">
        /// The database from which the command should be retrieved.
        /// </param>
        /// <returns>
        /// A <see cref="DbCommand" /> that selects a list of ad_groups.
        /// </returns>
		#region ISelectionFactory Members
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
		{	
            // The procedure takes no parameters, so the identity argument is ignored.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromad_groups");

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
	/// a <b>ad_groups</b> based on a business predicate.
	/// </summary>
	internal class Getad_groupsByidSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
	{
        /// <summary>
        /// Constructs a select command using the given parameters.
        /// </summary>
        /// <param name="db">
        /// The database from which the command should be retrieved.
        /// </param>
        /// <param name="id">
        /// An <see cref="System.Guid" /> representing 
        /// the id of the row to be selected.
        /// </param>
        /// <returns>
        /// A <see cref="DbCommand" /> that selects a ad_groups.
        /// </returns>
		#region ISelectionFactory Members
        public DbCommand ConstructSelectCommand(Database db, System.Guid id)
		{	
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getad_groupsByid");
            // The parameter name "id" must match the case label in
            // MapDbParameterToBusinessEntityProperty.
            db.AddInParameter(dbCommand, "id", DbType.Guid, id);
			return dbCommand;
		}

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				case "id":
					return "id";
			}

			throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
		}
		#endregion
	}


    /// <summary>
	/// Provides support for creating an <see cref="DbCommand" /> that selects
	/// a <b>ad_groups</b> based on a business predicate.
	/// </summary>
	internal class Getad_groupsByNameSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
	{
        /// <summary>
        /// Constructs a select command using the given parameters.
        /// </summary>
        /// <param name="db">
        /// The database from which the command should be retrieved.
        /// </param>
        /// <param name="name">
        /// A <see cref="string" /> representing 
        /// the name of the row to be selected.
        /// </param>
        /// <returns>
        /// A <see cref="DbCommand" /> that selects a ad_groups.
        /// </returns>
		#region ISelectionFactory Members
        public DbCommand ConstructSelectCommand(Database db, string name)
		{	
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getad_groupsByName");
            // A null name is still added here; what the procedure does with it is decided there.
            db.AddInParameter(dbCommand, "name", DbType.String, name);
			return dbCommand;
		}

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				// This is the only name mapped; any other throws ArgumentException.
				case "name":
					return "name";
			}

			throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
		}
		#endregion
	}
}
