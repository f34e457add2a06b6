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
    /// 'GetAllNetworkByStoragePoolIdSelectionFactory' stored procedure, to be used by the
    /// 'network' Repository. Please use it in order to return
    /// a selection command wrapping this stored procedure. for use in
    /// the methods of the repository object.
    /// </summary>
    internal class GetAllNetworkByStoragePoolIdSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetAllNetworkByStoragePoolIdSelectionFactory"/> class.
        /// </summary>
        public GetAllNetworkByStoragePoolIdSelectionFactory()
        {
        }
        /// <summary>
        /// Constructs the selection command using the database provider.
        /// </summary>
        /// <param name="db">Database details for future operations</param>
        /// <param name="iD">Parameter from type: System.Guid</param>
        /// <returns>A region containing the scheme of the database object</returns>
        public DbCommand ConstructSelectCommand(Database db, System.Guid iD)
        {
            // The parameter is called ID on the database side even though it holds a storage pool
            // id.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllNetworkByStoragePoolId");
            // Guid is a value type, so Guid.Empty is sent as a real value and not as NULL.
            db.AddInParameter(dbCommand, "ID", DbType.Guid, iD);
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
            // Keep this case in step with the parameter name added above; a mismatch makes
            // validation errors throw ArgumentException.
            switch (dbParameter)
            {

                case "ID":
                    return "ID";
                default:
                    throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                        GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
