using System;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;

namespace VdcDAL
{
    #region SelectionFactory
    /// <summary>
    /// Selects a network by its name. The procedure is GetnetworkByName, and the parameter
    /// networkName must match its declared name.
    /// </summary>
    internal class GetnetworkBynameSelectionFactory
        : ISelectionFactory<System.String>, IDbToBusinessEntityNameMapper
    {
        #region Constructor
        public GetnetworkBynameSelectionFactory()
        {
        }
        #endregion
        #region Instance Methods
        public DbCommand ConstructSelectCommand(Database db,
                                                System.String networkName)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.GetnetworkByName");
            db.AddInParameter(command, "networkName", DbType.String, networkName);

            return command;
        }
        /// <summary>
        /// This method provides to functionality mapping between stored procedure parameters
        /// to business logic object's property names. Note that the HandleSqlException method
        /// uses them to bring a friendlier message to user interface.
        /// </summary>
        /// <param name="dbParameter">An internal property name provided by stored procedure
        /// parameter.</param>
        /// <returns>A business logic entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // networkName is the only name this mapper accepts. Any other name in a state-1 error
            // causes ArgumentException.
            switch (dbParameter)
            {
                case "networkName":
                    return "networkName";
                default:
                    throw new ArgumentException(
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                      GenericResources.InvalidParameterName),
                                      dbParameter);
            }
        }

        #endregion
    }
    #endregion
}
