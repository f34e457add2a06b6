/*
 * Builds a command for the dbo.GetAllFromad_vm_pool_group_map stored procedure with no parameters,
 * and acts as the name mapper for database errors raised while running it.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs stored procedure commands to select all ad_vm_pool_group_map entities
    /// </summary>
    internal class GetAllFromad_vm_pool_group_mapSelectionFactory
        : ISelectionFactory<NullableIdentity>
        , IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<NullableIdentity> Members

        public DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, NullableIdentity nullableIdentity)
        {
            DbCommand new_selectCommand = null;
            // The identity argument is not used: the procedure takes no filter, so the command
            // gets no parameters.
            new_selectCommand = db.GetStoredProcCommand("dbo.GetAllFromad_vm_pool_group_map");
            return new_selectCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // The command has no parameters to map to, so every name is rejected with an
            // ArgumentException whose parameter name is the given text.
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }

        #endregion
    }
}
