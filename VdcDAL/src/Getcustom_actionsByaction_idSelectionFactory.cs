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
	/// a <b>custom_actions</b> based on a business predicate.
	/// </summary>
	internal class Getcustom_actionsByaction_idSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
	{
        /// <summary>
        /// Constructs a select command using the given parameters.
        /// </summary>
        /// <param name="db">
        /// The database from which the command should be retrieved.
        /// </param>
        /// <param name="action_id">
        /// An <see cref="int" /> representing 
        /// the action_id of the row to be selected.
        /// </param>
        /// <returns>
        /// A <see cref="DbCommand" /> that selects a custom_actions.
        /// </returns>
		#region ISelectionFactory Members
        public DbCommand ConstructSelectCommand(Database db, int action_id)
		{	
            // The procedure parameter name must match action_id exactly, because
            // MapDbParameterToBusinessEntityProperty maps that same name back.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getcustom_actionsByaction_id");
            db.AddInParameter(dbCommand, "action_id", DbType.Int32, action_id);
			return dbCommand;
		}

		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
			{
				// This is the only name mapped; any other parameter named in a validation error
				// throws ArgumentException.
				case "action_id":
					return "action_id";
			}

			throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,GenericResources.InvalidParameterName), dbParameter);
		}
		#endregion
	}
}
