using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// This generated class provides a concrete selection factory, for the
    /// 'GetUserByUserIdSelectionFactory' stored procedure, to be used by the
    /// 'users' Repository. Please use it in order to return
    /// a selection command wrapping this stored procedure. for use in
    /// the methods of the repository object.
    /// </summary>
    internal class GetUserByUserIdSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetUserByUserIdSelectionFactory"/> class.
        /// </summary>
        public GetUserByUserIdSelectionFactory()
        {
        }
        /// <summary>
        /// Constructs the selection command using the database provider.
        /// </summary>
        /// <param name="db">Database details for future operations</param>
        /// <param name="user_id">Parameter from type: System.Guid</param>
        /// <returns>A region containing the scheme of the database object</returns>
        public DbCommand ConstructSelectCommand(Database db, System.Guid user_id)
        {
            // Selects by the user's Guid.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetUserByUserId");
            // Guid.Empty is passed as a value, not as NULL.
            db.AddInParameter(dbCommand, "user_id", DbType.Guid, user_id);
            return dbCommand;
        }
        /// <summary>
        /// Maps the name of the database parameter to the business entity's parameter
        /// dbParameter: Database parameter name
        /// </summary>
        /// <param name="dbParameter">The db parameter.</param>
        /// <returns>A string value to be exported from the MapDbParameterToBusinessEntityProperty method</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only user_id is recognised when mapping a database error back to a property.
            switch (dbParameter)
            {

                case "user_id":
                    return "user_id";
                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
