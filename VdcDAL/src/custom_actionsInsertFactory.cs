using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// This generated class provides a concrete insert factory, for the
    /// 'custom_actions' BusinessEntity, to be used by the custom_actions
    /// Repository. Please use it in order to populate
    /// the the database and allow insert method call on 'custom_actions'
    /// LINQ objects.
    /// </summary>
    internal class custom_actionsInsertFactory : IInsertFactory<custom_actions>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="custom_actionsInsertFactory"/> class.
        /// </summary>
        public custom_actionsInsertFactory()
        {
        }
        /// <summary>
        /// Constructs the insert command for 'custom_actions' BusinessEntity.
        /// </summary>
        /// <param name="db">The Database object on which to construct the command.</param>
        /// <param name="custom_actions">custom_actions BusinessEntity for which to construct the command.</param>
        /// <returns>A DbCommand instance that represents the insert command for
        /// 'custom_actions' BusinessEntity.</returns>
        public DbCommand ConstructInsertCommand(Database db, custom_actions custom_actions)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Insertcustom_actions");
            // Null strings are left out rather than sent as DBNull, so the stored procedure's own
            // defaults apply to those parameters.
            if (custom_actions.action_name != null)
            {
                db.AddInParameter(dbCommand, "action_name", DbType.String, custom_actions.action_name);
            }
            if (custom_actions.path != null)
            {
                db.AddInParameter(dbCommand, "path", DbType.String, custom_actions.path);
            }
            // tab is a value type and is always sent.
            db.AddInParameter(dbCommand, "tab", DbType.Int32, custom_actions.tab);
            if (custom_actions.description != null)
            {
                db.AddInParameter(dbCommand, "description", DbType.String, custom_actions.description);
            }
            // The size of 4 matches a 32-bit integer; the procedure fills this output with the new
            // key.
            db.AddOutParameter(dbCommand, "action_id", DbType.Int32, 4);
            return dbCommand;
        }
        /// <summary>
        /// Sets the new ID on business object.
        /// </summary>
        /// <param name="db">The DB.</param>
        /// <param name="command">The command.</param>
        /// <param name="custom_actions">The custom_actions.</param>
        public void SetNewID(Database db, DbCommand command, custom_actions custom_actions)
        {
            // The cast fails if the procedure left the output as DBNull, since DBNull cannot unbox
            // to int.
            int action_id = (int)db.GetParameterValue(command, "action_id");
            custom_actions.action_id = action_id;
        }
        /// <summary>
        /// Maps parameters in stored procedures to business entity property names.
        /// </summary>
        /// <param name="dbParameter">Database parameter name</param>
        /// <returns>Business entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only the input parameters are mapped; action_id, being output only, falls to the
            // default and throws.
            switch (dbParameter)
            {

                case "action_name":
                    return "action_name";
                case "path":
                    return "path";
                case "tab":
                    return "tab";
                case "description":
                    return "description";
                default:
                    // An unknown name throws ArgumentException, so a validation error naming an
                    // unmapped parameter turns into this exception instead.
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
