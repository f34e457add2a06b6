/*
 * Builds the stored-procedure command that selects one LUN by its string id, and maps the LUN_id
 * parameter name back to the entity property of the same name.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class GetLUNByLUNIdSelectionFactory : ISelectionFactory<string>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, string lUN_id)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetLUNByLUNId");
            // The id travels as a String parameter named LUN_id, the exact case-sensitive spelling
            // the mapper's switch matches.
            db.AddInParameter(dbCommand, "LUN_id", DbType.String, lUN_id);
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {

                case "LUN_id":
                    return ("LUN_id");
    
            }
            // Names other than LUN_id end here with ArgumentException.
            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
