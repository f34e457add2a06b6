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
    /// 'GetUserByUserNameSelectionFactory' stored procedure, to be used by the
    /// 'users' Repository. Please use it in order to return
    /// a selection command wrapping this stored procedure. for use in
    /// the methods of the repository object.
    /// </summary>
    internal class GetUserByUserNameSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetUserByUserNameSelectionFactory"/> class.
        /// </summary>
        public GetUserByUserNameSelectionFactory()
        {
        }
        /// <summary>
        /// Constructs the selection command using the database provider.
        /// </summary>
        /// <param name="db">Database details for future operations</param>
        /// <param name="userName">Parameter from type: System.String</param>
        /// <returns>A region containing the scheme of the database object</returns>
        public DbCommand ConstructSelectCommand(Database db, string userName)
        {
            // The parameter name is lowercase username on the database side, which differs from
            // the C# argument name.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetUserByUserName");
            // A null userName is passed through rather than skipped.
            db.AddInParameter(dbCommand, "username", DbType.String, userName);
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
            // This case must match the lowercase name used above exactly, since the switch
            // compares case-sensitively.
            switch (dbParameter)
            {

                case "username":
                    return "username";
                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
