/*
 * Builds the dbo.Deleteroles_relations command from a Deleteroles_relationsIdentity, binding its
 * role container GUID and role GUID as the role_container_id and role_id inputs. The name mapper
 * maps those two parameter names to same-named properties and throws ArgumentException for
 * anything else, with the unknown name as the exception's parameter name.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class roles_relationsDeleteFactory : IDeleteFactory<Deleteroles_relationsIdentity>, IDbToBusinessEntityNameMapper
    {
    #region IDeleteFactory<Deleteroles_relationsIdentity> Members

    public DbCommand ConstructDeleteCommand(Database db, Deleteroles_relationsIdentity deleteroles_relationsIdentity)
    {
      DbCommand dbc = db.GetStoredProcCommand("dbo.Deleteroles_relations");
      // Both GUIDs are value types, so both parameters are always bound with a value.
      db.AddInParameter(dbc, "role_container_id", DbType.Guid, deleteroles_relationsIdentity.Role_container_id);
      db.AddInParameter(dbc, "role_id", DbType.Guid, deleteroles_relationsIdentity.Role_id);

      return dbc;
    }

    #endregion

    #region IDbToBusinessEntityNameMapper Members

    public string MapDbParameterToBusinessEntityProperty(string dbParameter)
    {
      switch (dbParameter)
      {
        case "role_container_id":
          return "role_container_id";
        case "role_id":
          return "role_id";
        default:
          throw new ArgumentException(String.Format(
            CultureInfo.CurrentCulture,
            GenericResources.InvalidParameterName), dbParameter);
      }
    }

    #endregion
    }
}
