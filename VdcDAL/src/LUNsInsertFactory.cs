/*
 * Builds the stored-procedure command that inserts a LUNs row, adding each of its three string
 * fields only when it is not null. It also maps those parameter names back to the entity
 * properties of the same names when a database error names one of them.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class LUNsInsertFactory : IInsertFactory<LUNs>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructInsertCommand(Database db, LUNs lUNs)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.InsertLUNs");
            // A null field is left off the command altogether instead of being sent as a database
            // null. The two checks below follow the same rule.
            if (lUNs.LUN_id != null)
            {
                db.AddInParameter(dbCommand, "LUN_id", DbType.String, lUNs.LUN_id);
            }
            if (lUNs.phisical_volume_id != null)
            {
                db.AddInParameter(dbCommand, "phisical_volume_id", DbType.String, lUNs.phisical_volume_id);
            }
            if (lUNs.volume_group_id != null)
            {
                db.AddInParameter(dbCommand, "volume_group_id", DbType.String, lUNs.volume_group_id);
            }
            return dbCommand;
        }

        /// <summary>
        /// The body is empty, so nothing is read back from the command after the insert and the
        /// passed LUNs object is left as it was.
        /// </summary>
        public void SetNewID(Database db, DbCommand command, LUNs lUNs)
        {
            
        }
        /// <summary>
        /// Only the three insert parameter names map, each to itself.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {

                case "LUN_id":
                    return ("LUN_id");
    
                case "phisical_volume_id":
                    return ("phisical_volume_id");
    
                case "volume_group_id":
                    return ("volume_group_id");
    
            }
            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
