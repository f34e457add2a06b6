/*
 * Creates the dbo.Getimage_vm_pool_mapByvm_guid command with the vm_guid value as its only input
 * and maps that parameter name back when a database error names it.
 */
using System;
using System.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace VdcDAL
{
    internal class Getimage_vm_pool_mapByvm_guidSelectionFactory : ISelectionFactory<Guid>,  IDbToBusinessEntityNameMapper
    {
         #region ISelectionFactory Members

        public DbCommand ConstructSelectCommand(Database db, Guid vm_guid)
        {
            DbCommand cmd = null;

            cmd = db.GetStoredProcCommand("dbo.Getimage_vm_pool_mapByvm_guid");  
            // The string "vm_guid" here and in the mapper below must stay identical to the
            // procedure's parameter name.
            db.AddInParameter(cmd, "vm_guid", DbType.Guid, vm_guid);

            return cmd;

        }

         #endregion

         #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Identity mapping for the one known name; other names throw ArgumentException with
            // the name as ParamName.
            switch (dbParameter)
            {
                case "vm_guid":
                    return "vm_guid";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }

        #endregion
    }
} 
