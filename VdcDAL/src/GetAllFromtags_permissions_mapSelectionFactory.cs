using System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
	/// <summary>
	/// Provides support for creating an <see cref="DbCommand" /> that selects
	/// a list of <b>tags_permissions_map</b> based on a business condition.
	/// </summary>
	internal class GetAllFromtags_permissions_mapSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
	{
        /// <summary>
        /// Constructs a select command using the given parameters.
        /// </summary>
        /// <param name="db">
        /// The database from which the command should be retrieved.
        /// </param>
        /// <returns>
        /// A <see cref="DbCommand" /> that selects a list of tags_permissions_map.
        /// </returns>
		#region ISelectionFactory Members
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
		{	
            // The procedure takes no parameters, so the identity argument is ignored.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromtags_permissions_map");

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
}
