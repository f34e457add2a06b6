/*
 * Builds a stored-procedure command for dbo.GetAllFromtags_vm_map that carries no parameters, and
 * supplies a name mapper that has no names to map.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class GetAllFromtags_vm_mapSelectionFactory : ISelectionFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructSelectCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.GetAllFromtags_vm_map");
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // No parameters are defined, so every name that reaches this mapper raises
            // ArgumentException.
            throw new System.ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
