/*
 * Builds the stored-procedure command that updates one network row. The text fields and the
 * nullable numbers are added only when present, while id, stp and storage_pool_id are always sent.
 * The mapper translates any of the ten parameter names back to the same-named property and rejects
 * anything else.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class networkUpdateFactory : IUpdateFactory<network>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructUpdateCommand(Database db, network network)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Updatenetwork");
            // A null string is left off the command instead of being sent as a database null. The
            // same rule covers description, name, subnet and gateway below.
            if (network.addr != null)
            {
                db.AddInParameter(dbCommand, "addr", DbType.String, network.addr);
            }
            if (network.description != null)
            {
                db.AddInParameter(dbCommand, "description", DbType.String, network.description);
            }
            // id has no presence test and is added whatever the entity holds.
            db.AddInParameter(dbCommand, "id", DbType.Guid, network.id);
            if (network.name != null)
            {
                db.AddInParameter(dbCommand, "name", DbType.String, network.name);
            }
            if (network.subnet != null)
            {
                db.AddInParameter(dbCommand, "subnet", DbType.String, network.subnet);
            }
            if (network.gateway != null)
            {
                db.AddInParameter(dbCommand, "gateway", DbType.String, network.gateway);
            }
            // type and vlan_id are nullable, so HasValue decides whether each one is sent as an
            // Int32.
            if (network.type.HasValue)
            {
                db.AddInParameter(dbCommand, "type", DbType.Int32, network.type);
            }
            if (network.vlan_id.HasValue)
            {
                db.AddInParameter(dbCommand, "vlan_id", DbType.Int32, network.vlan_id);
            }
            // stp and storage_pool_id have no presence test and are always sent, as Boolean and
            // Guid.
            db.AddInParameter(dbCommand, "stp", DbType.Boolean, network.stp);
            db.AddInParameter(dbCommand, "storage_pool_id", DbType.Guid, network.storage_pool_id);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "addr":
                    return ("addr");

                case "description":
                    return ("description");

                case "id":
                    return ("id");

                case "name":
                    return ("name");

                case "subnet":
                    return ("subnet");

                case "gateway":
                    return ("gateway");

                case "type":
                    return ("type");

                case "vlan_id":
                    return ("vlan_id");

                case "stp":
                    return ("stp");

                case "storage_pool_id":
                    return ("storage_pool_id");

                default:
                    // Names outside the ten listed above raise ArgumentException.
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
