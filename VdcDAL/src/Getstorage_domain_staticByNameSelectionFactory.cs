/*
 * Builds the dbo.Getstorage_domain_staticByName command for a single name, and maps that
 * procedure's one parameter back to the entity's name property when an error refers to it.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs stored procedure commands to select a storage_domain_static entity by name.
    /// </summary>
    internal class Getstorage_domain_staticByNameSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<string> Members

        public System.Data.Common.DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, string name)
        {
            System.Data.Common.DbCommand new_competency_assessmentCommand = null;

            new_competency_assessmentCommand = db.GetStoredProcCommand("dbo.Getstorage_domain_staticByName");

            // The name is passed unchanged as a String input parameter, and the command is
            // returned without being run, so running it is left to the caller.
            db.AddInParameter(new_competency_assessmentCommand, "name", System.Data.DbType.String, name);

            return new_competency_assessmentCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            string businessEntityProperty;
            // Only "name" is recognised and maps to itself; any other text throws
            // ArgumentException with that text as the parameter name.
            switch (dbParameter)
            {
                case "name":
                    businessEntityProperty = "name";
                    break;
                default:
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
            }
            return businessEntityProperty;
        }

        #endregion
    }
}
