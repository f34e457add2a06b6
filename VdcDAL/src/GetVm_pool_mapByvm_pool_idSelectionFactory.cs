/*
 * Creates the stored-procedure command that selects by a single vm_pool_id integer, and maps that
 * one parameter name back to its property name for error reporting.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System;
using System.Globalization;

using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace VdcDAL
{
    internal class GetVm_pool_mapByvm_pool_idSelectionFactory : ISelectionFactory<int>, IDbToBusinessEntityNameMapper
    {

      public DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, int vm_pool_id)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.GetVm_pool_mapByvm_pool_id");
            db.AddInParameter(cmd, "vm_pool_id", DbType.Int32, vm_pool_id);
            return cmd;
        }

      public string MapDbParameterToBusinessEntityProperty(string dbParameter)
      {
          switch (dbParameter)
          {
              // Only vm_pool_id is known; any other name reported by the database raises an
              // ArgumentException that carries that name as the parameter name.
              case "vm_pool_id":
                  return "vm_pool_id";
              default:
                  throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
          }
      }

        
   
    }
}
