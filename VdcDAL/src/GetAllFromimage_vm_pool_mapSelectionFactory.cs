/*
 * Produces the parameterless command that runs dbo.GetAllFromimage_vm_pool_map, and serves as the
 * parameter-name mapper when a database error refers to that procedure.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs stored procedure commands to select all image_vm_pool_map entities
    /// </summary>
    internal class GetAllFromimage_vm_pool_mapSelectionFactory
        : ISelectionFactory<NullableIdentity>
        , IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<NullableIdentity> Members

        public DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, NullableIdentity nullableIdentity)
        {
            DbCommand new_selectCommand = null;
            // No input parameters are added, so the nullable identity passed in has no effect on
            // the command.
            new_selectCommand = db.GetStoredProcCommand("dbo.GetAllFromimage_vm_pool_map");
            return new_selectCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // With no parameters to match, any name passed in, even an empty one, throws
            // ArgumentException carrying that name as its parameter name.
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }

        #endregion
    }
}
