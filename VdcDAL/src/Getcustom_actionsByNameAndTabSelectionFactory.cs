using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a selection factory for Getcustom_actionsByNameAndTab identity.
    /// </summary>
    internal class Getcustom_actionsByNameAndTabSelectionFactory : ISelectionFactory<Getcustom_actionsByNameAndTabIdentity>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for Getcustom_actionsByNameAndTab identity using the given database.
        /// </summary>
        /// <param name="db"> an instance of <see cref="Database" />.</param>
        /// <param name="getcustom_actionsByNameAndTabIdentity">a business object <see cref="Getcustom_actionsByNameAndTabIdentity" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand"/> constructed using the values contained in getcustom_actionsByNameAndTabIdentity.</returns>
        public DbCommand ConstructSelectCommand(Database db, Getcustom_actionsByNameAndTabIdentity getcustom_actionsByNameAndTabIdentity)
        {
            // Looks up custom actions by action name and tab together.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Getcustom_actionsByNameAndTab");
            
            // Action_name is sent as a string and Tab as Int32, so an enum Tab is sent as its
            // number.
            db.AddInParameter(dbCommand, "action_name", DbType.String, getcustom_actionsByNameAndTabIdentity.Action_name);
            db.AddInParameter(dbCommand, "tab", DbType.Int32, getcustom_actionsByNameAndTabIdentity.Tab);
            
            return dbCommand;
        }

        /// <summary>
        /// Maps a command parameter name to a business object property name.
        /// </summary>
        /// <param name="dbParameter">a command parameter name to map.</param>
        /// <returns>a business object property name.</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                // Maps each parameter to the property of the same name.
                case "action_name":
                     return "action_name";
                case "tab":
                     return "tab";
            }
            // Unlisted names raise ArgumentException.
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
