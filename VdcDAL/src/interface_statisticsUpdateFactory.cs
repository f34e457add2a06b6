/*
 * Builds the stored-procedure command that updates one interface_statistics row by id. The id and
 * the interface status are always sent. Each nullable field (the four Decimal drop and rate
 * figures, vds_id and vm_id) is added only when it has a value. The mapper turns any of these
 * eight parameter names back into the same-named entity property and throws for anything else.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class interface_statisticsUpdateFactory : IUpdateFactory<interface_statistics>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructUpdateCommand(Database db, interface_statistics interface_statistics)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Updateinterface_statistics");
            // id has no presence test, so it is always the first parameter added.
            db.AddInParameter(dbCommand, "id", DbType.Guid, interface_statistics.id);
            // A null figure adds no parameter at all. For example, with rx_rate null the command
            // carries id, the other present values and iface_status, but no rx_rate.
            if (interface_statistics.rx_drop.HasValue)
            {
                db.AddInParameter(dbCommand, "rx_drop", DbType.Decimal, interface_statistics.rx_drop);
            }
            if (interface_statistics.rx_rate.HasValue)
            {
                db.AddInParameter(dbCommand, "rx_rate", DbType.Decimal, interface_statistics.rx_rate);
            }
            if (interface_statistics.tx_drop.HasValue)
            {
                db.AddInParameter(dbCommand, "tx_drop", DbType.Decimal, interface_statistics.tx_drop);
            }
            if (interface_statistics.tx_rate.HasValue)
            {
                db.AddInParameter(dbCommand, "tx_rate", DbType.Decimal, interface_statistics.tx_rate);
            }
            if (interface_statistics.vds_id.HasValue)
            {
                db.AddInParameter(dbCommand, "vds_id", DbType.Int32, interface_statistics.vds_id);
            }
            if (interface_statistics.vm_id.HasValue)
            {
                db.AddInParameter(dbCommand, "vm_id", DbType.Guid, interface_statistics.vm_id);
            }
            // IfaceStatus is cast to its integer code and is always added, as an Int32.
            db.AddInParameter(dbCommand, "iface_status", DbType.Int32, (int)interface_statistics.IfaceStatus);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "id":
                    return ("id");

                case "rx_drop":
                    return ("rx_drop");

                case "rx_rate":
                    return ("rx_rate");

                case "tx_drop":
                    return ("tx_drop");

                case "tx_rate":
                    return ("tx_rate");

                case "vds_id":
                    return ("vds_id");

                case "vm_id":
                    return ("vm_id");

                case "iface_status":
                    return ("iface_status");

                default:
                    // Anything outside the eight names above raises ArgumentException.
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
