/*
 * Builds the stored-procedure command that deletes one tag-to-VM-pool link, taking the tag id and
 * the VM pool id from a Deletetags_vm_pool_mapIdentity. It also maps those two parameter names
 * back to property names for error reporting.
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
    internal class tags_vm_pool_mapDeleteFactory : IDeleteFactory<Deletetags_vm_pool_mapIdentity>, IDbToBusinessEntityNameMapper
    {

      public DbCommand ConstructDeleteCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, Deletetags_vm_pool_mapIdentity deletetags_vm_pool_mapIdentity)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Deletetags_vm_pool_map");
            // Both keys are sent as Int32, under the same names the mapper below accepts.
            db.AddInParameter(cmd, "tag_id", DbType.Int32, deletetags_vm_pool_mapIdentity.Tag_id);
            db.AddInParameter(cmd, "vm_pool_id", DbType.Int32, deletetags_vm_pool_mapIdentity.Vm_pool_id);
            return cmd;
        }

      public string MapDbParameterToBusinessEntityProperty(string dbParameter)
      {
          switch (dbParameter)
          {
              case "tag_id":
                  return "tag_id";
              case "vm_pool_id":
                  return "vm_pool_id";
              // Any other name raises an ArgumentException that names it.
              default:
                  throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
          }
      }
   
    }
}
