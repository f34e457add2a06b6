using System;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// This generated class provides a concrete selection factory, for the
    /// 'GetAllFromUsersSelectionFactory' stored procedure, to be used by the
    /// 'users' Repository. Please use it in order to return
    /// a selection command wrapping this stored procedure. for use in
    /// the methods of the repository object.
    /// </summary>
    internal class GetAllFromUsersSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetAllFromUsersSelectionFactory"/> class.
        /// </summary>
        public GetAllFromUsersSelectionFactory()
        {
        }
        /// <summary>
        /// Constructs the selection command using the database provider.
        /// </summary>
        /// <param name="db">Database details for future operations</param>
        /// <param name="nullableIdentity">Parameter from type: NullableIdentity</param>
        /// <returns>A region containing the scheme of the database object</returns>
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            // No parameters are added; the identity argument only satisfies the generic interface.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromUsers");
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
            // With no parameters, any name the database reports is invalid, so this always throws
            // ArgumentException.
            throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
