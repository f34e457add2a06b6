/*
 * Builds the dbo.Deletestateless_vm_image_map command, binding the image GUID as its only input,
 * image_guid. The name mapper knows only image_guid and throws ArgumentException for any other
 * name, giving the unknown name as the exception's parameter name.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class stateless_vm_image_mapDeleteFactory : IDeleteFactory<Guid>, IDbToBusinessEntityNameMapper
    {
    #region IDeleteFactory<Guid> Members

    public DbCommand ConstructDeleteCommand(Database db, Guid image_guid)
    {
      DbCommand dbc = db.GetStoredProcCommand("dbo.Deletestateless_vm_image_map");
      db.AddInParameter(dbc, "image_guid", DbType.Guid, image_guid);

      return dbc;
    }

    #endregion

    #region IDbToBusinessEntityNameMapper Members

    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
      switch (dbParameter)
      {
        case "image_guid":
          return "image_guid";
        default:
          throw new ArgumentException(String.Format(
            CultureInfo.CurrentCulture, 
            GenericResources.InvalidParameterName), dbParameter);
      }
    }

    #endregion
    }
}
