/*
 * Creates the command that runs dbo.GetAllFromroles_relations with no arguments, and doubles as
 * the mapper that turns a procedure parameter named in a database error into a property name.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs stored procedure commands to select all roles_relations entities
    /// </summary>
    internal class GetAllFromroles_relationsSelectionFactory
        : ISelectionFactory<NullableIdentity>
        , IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<NullableIdentity> Members

        public DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, NullableIdentity nullableIdentity)
        {
            DbCommand new_selectCommand = null;
            // The procedure returns every row, so the identity object is ignored and no parameters
            // are attached.
            new_selectCommand = db.GetStoredProcCommand("dbo.GetAllFromroles_relations");
            return new_selectCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Every parameter name is unknown to this factory, so each call throws
            // ArgumentException, using the given text as the parameter name.
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }

        #endregion
    }
}
