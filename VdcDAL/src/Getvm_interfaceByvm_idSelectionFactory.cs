/*
 * Creates the stored-procedure command that selects the network interfaces of one VM by its Guid,
 * and maps the single parameter name vm_id back for error reporting.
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
    internal class Getvm_interfaceByvm_idSelectionFactory : ISelectionFactory<Guid>, IDbToBusinessEntityNameMapper
    {

      public DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, Guid vm_id)
        {
            DbCommand cmd = db.GetStoredProcCommand("dbo.Getvm_interfaceByvm_id");
            db.AddInParameter(cmd, "vm_id", DbType.Guid, vm_id);
            return cmd;
        }

      public string MapDbParameterToBusinessEntityProperty(string dbParameter)
      {
          switch (dbParameter)
          {
              // Any name other than vm_id gets an ArgumentException rather than a guessed property
              // name.
              case "vm_id":
                  return "vm_id";
              default:
                  throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
          }
      }

        
   
    }
}
