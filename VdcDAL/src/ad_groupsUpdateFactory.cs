/*
 * Builds the dbo.Updatead_groups update command from an ad_groups entity by adding one input
 * parameter per field. It also maps the id and name parameter names back to entity properties for
 * the broker.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;
using System.Globalization;

namespace VdcDAL
{
    internal class ad_groupsUpdateFactory : IUpdateFactory<ad_groups>,
                                            IDbToBusinessEntityNameMapper
    {
        public ad_groupsUpdateFactory() { }
        public DbCommand ConstructUpdateCommand(Database db, ad_groups ad_groups)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Updatead_groups");
            db.AddInParameter(dbCommand, "id", DbType.Guid, ad_groups.id);
            // name is added only when it is not null, so a null name sends no name parameter at
            // all, whereas domain is always added.
            if (ad_groups.name != null) db.AddInParameter(dbCommand,"name",DbType.String,ad_groups.name);
            // status is an enum and is sent as its int value.
            db.AddInParameter(dbCommand, "status", DbType.Int32, (int)ad_groups.status);
            db.AddInParameter(dbCommand, "domain", DbType.String, ad_groups.domain);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Only id and name are mapped, so status, domain and any other name throw
            // ArgumentException.
            switch(dbParameter)
            {
              case "id":      return "id";
              case "name":      return "name";
              default: throw new ArgumentException(
                 String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter
              );
            }
        }
    }
}
