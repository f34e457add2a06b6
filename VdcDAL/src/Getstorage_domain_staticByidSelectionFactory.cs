/*
 * Builds the dbo.Getstorage_domain_staticByid command for one Guid id, and maps that procedure's
 * id parameter back to the entity's id property when a database error names it.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs stored procedure commands to select a storage_domain_static entity by id.
    /// </summary>
    internal class Getstorage_domain_staticByidSelectionFactory : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<System.Guid> Members

        public System.Data.Common.DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, Guid id)
        {
            System.Data.Common.DbCommand new_competency_assessmentCommand = null;

            new_competency_assessmentCommand = db.GetStoredProcCommand("dbo.Getstorage_domain_staticByid");

            // The id goes in as a Guid input parameter, and the command is returned without being
            // run, so running it is left to the caller.
            db.AddInParameter(new_competency_assessmentCommand, "id", System.Data.DbType.Guid, id);

            return new_competency_assessmentCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            string businessEntityProperty;
            // Only "id" is recognised and maps to the identically named property; any other name,
            // such as "name", throws ArgumentException with that name attached.
            switch (dbParameter)
            {
                case "id":
                    businessEntityProperty = "id";
                    break;
                default:
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
            }
            return businessEntityProperty;
        }

        #endregion
    }
}
