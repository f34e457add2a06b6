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
    /// 'GetAllFromevent_notification_methodsSelectionFactory' stored procedure, to be used by the
    /// 'event_notification_methods' Repository. Please use it in order to return
    /// a selection command wrapping this stored procedure. for use in
    /// the methods of the repository object.
    /// </summary>
    internal class GetAllFromevent_notification_methodsSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetAllFromevent_notification_methodsSelectionFactory"/> class.
        /// </summary>
        public GetAllFromevent_notification_methodsSelectionFactory()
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
            // The procedure takes no parameters; the NullableIdentity argument exists only to
            // satisfy the generic selection signature.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromevent_notification_methods");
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
            // With no parameters, no database name can be valid here, so mapping always throws
            // ArgumentException.
            throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
