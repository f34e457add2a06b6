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
    /// 'Getevent_notification_methodsBymethod_typeSelectionFactory' stored procedure, to be used by the
    /// 'event_notification_methods' Repository. Please use it in order to return
    /// a selection command wrapping this stored procedure. for use in
    /// the methods of the repository object.
    /// </summary>
    internal class Getevent_notification_methodsBymethod_typeSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Getevent_notification_methodsBymethod_typeSelectionFactory"/> class.
        /// </summary>
        public Getevent_notification_methodsBymethod_typeSelectionFactory()
        {
        }
        /// <summary>
        /// Constructs the selection command using the database provider.
        /// </summary>
        /// <param name="db">Database details for future operations</param>
        /// <param name="method_type">Parameter from type: System.String</param>
        /// <returns>A region containing the scheme of the database object</returns>
        public DbCommand ConstructSelectCommand(Database db, string method_type)
        {
            // The procedure name differs from the class name, so it cannot be derived from the
            // class by convention.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetEventNotificationMethodByType");
            // A null method_type is passed through as-is rather than being skipped.
            db.AddInParameter(dbCommand, "method_type", DbType.String, method_type);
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
            // Only method_type can be named in a validation error from this procedure.
            switch (dbParameter)
            {

                case "method_type":
                    return "method_type";
                // Any other name reported by the database throws ArgumentException with that name
                // as the parameter.
                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
