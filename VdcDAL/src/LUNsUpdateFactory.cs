/*
 * Builds the Update_LUN stored procedure command from a LUNs entity. Each of the three string
 * values is added only when it is not null, so a null property is left out of the parameter list
 * instead of being sent as DB null. The mapper turns each of these three names into the property
 * of the same name.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Globalization;
using VdcDAL.DbBroker.Generic;
namespace VdcDAL
{
    internal class LUNsUpdateFactory : IUpdateFactory<LUNs>
    {
        public LUNsUpdateFactory()
        {
        }
        public DbCommand ConstructUpdateCommand(Database db, LUNs lUNs)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Update_LUN");
            // If all three values are null, the command goes out with no parameters at all.
            if (lUNs.LUN_id!= null)
            {
                db.AddInParameter(command, "LUN_id", DbType.String, lUNs.LUN_id);
            }
            if (lUNs.phisical_volume_id!= null)
            {
                db.AddInParameter(command, "phisical_volume_id", DbType.String, lUNs.phisical_volume_id);
            }
            if (lUNs.volume_group_id!= null)
            {
                db.AddInParameter(command, "volume_group_id", DbType.String, lUNs.volume_group_id);
            }
            return command;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "LUN_id":
                    return "LUN_id";
                case "phisical_volume_id":
                    return "phisical_volume_id";
                case "volume_group_id":
                    return "volume_group_id";
                default:
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
            }
        }
    }
}
