/*
 * Builds the parameterless dbo.GetAllUsersFromtime_lease_vm_pool_map command and provides the
 * mapper the repository uses when that call raises a validation error.
 */
using System;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class GetAllUsersFromtime_lease_vm_pool_mapSelectionFactory : ISelectionFactory<NullableIdentity>,  IDbToBusinessEntityNameMapper
    {
         #region ISelectionFactory Members

        /// <summary>
        /// nullableIdentity is ignored; the command carries no parameters.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand cmd = null;

            cmd = db.GetStoredProcCommand("dbo.GetAllUsersFromtime_lease_vm_pool_map");  

            return cmd;

        }

         #endregion

         #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Every name throws ArgumentException, since the command has no parameters to map to.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

        #endregion
    }
} 
