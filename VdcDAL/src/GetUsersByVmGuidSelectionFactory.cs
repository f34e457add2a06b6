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
    /// 'GetUsersByVmGuidSelectionFactory' stored procedure, to be used by the
    /// 'users' Repository. Please use it in order to return
    /// a selection command wrapping this stored procedure. for use in
    /// the methods of the repository object.
    /// </summary>
    internal class GetUsersByVmGuidSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetUsersByVmGuidSelectionFactory"/> class.
        /// </summary>
        public GetUsersByVmGuidSelectionFactory()
        {
        }
        /// <summary>
        /// Constructs the selection command using the database provider.
        /// </summary>
        /// <param name="db">Database details for future operations</param>
        /// <param name="vm_guid">Parameter from type: System.Guid</param>
        /// <returns>A region containing the scheme of the database object</returns>
        public DbCommand ConstructSelectCommand(Database db, System.Guid vm_guid)
        {
            // Returns the users linked to the given vm.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetUsersByVmGuid");
            // Guid.Empty is sent as a real value, not NULL.
            db.AddInParameter(dbCommand, "vm_guid", DbType.Guid, vm_guid);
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
            // Only vm_guid is recognised when mapping a database error back to a property.
            switch (dbParameter)
            {

                case "vm_guid":
                    return "vm_guid";
                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
