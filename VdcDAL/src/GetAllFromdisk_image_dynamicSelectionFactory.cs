/*
 * Builds the command for the dbo.GetAllFromdisk_image_dynamic stored procedure, which takes no
 * parameters, and serves as the repository's name mapper when that call fails.
 */
using System;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class GetAllFromdisk_image_dynamicSelectionFactory : ISelectionFactory<NullableIdentity>,  IDbToBusinessEntityNameMapper
    {
         #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand cmd = null;

            cmd = db.GetStoredProcCommand("dbo.GetAllFromdisk_image_dynamic");  

            return cmd;

        }

         #endregion

         #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // No parameter names exist here, so every name, including one from a state-1 database
            // error, throws ArgumentException with dbParameter as the parameter name.
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }

        #endregion
    }
} 
