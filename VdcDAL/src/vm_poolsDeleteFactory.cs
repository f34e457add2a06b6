/*
 * Builds the stored-procedure command that deletes a vm_pools row by its integer vm_pool_id, and
 * maps that one parameter name back to the property of the same name.
 */
namespace VdcDAL {
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using VdcDAL.DbBroker.Generic;

    #region Delete Factory Class

    /// <summary>
    /// A <see cref="IDeleteFactory{T}"/> class for the DELETE command of <see cref="vm_pools"/>.
    /// </summary>
    internal class vm_poolsDeleteFactory : IDeleteFactory<int>, IDbToBusinessEntityNameMapper {

        /// <summary>
        /// Returns the command without running it. The id is not checked, so zero or a negative
        /// value is sent as given.
        /// </summary>
        public DbCommand ConstructDeleteCommand(Database db, int vm_pool_id) {
            DbCommand cmd  = db.GetStoredProcCommand("dbo.DeleteVm_pools");
            db.AddInParameter(cmd, "vm_pool_id", DbType.Int32, vm_pool_id);
            return cmd;
        }

        /// <summary>
        /// Only "vm_pool_id" is known; any other name, including one that differs only in case,
        /// raises ArgumentException carrying that name.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter) {
            switch(dbParameter){
                case "vm_pool_id" :
                    return "vm_pool_id";

                default :
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }

    #endregion
}
