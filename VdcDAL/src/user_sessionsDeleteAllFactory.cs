/*
 * Builds a command for dbo.DeleteAlluser_sessions that carries no parameters.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    internal class user_sessionsDeleteAllFactory : IDeleteFactory<NullableIdentity>, IDbToBusinessEntityNameMapper
    {
        public DbCommand ConstructDeleteCommand(Database db, NullableIdentity nullableIdentity)
        {
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.DeleteAlluser_sessions");
            return dbCommand;
        }
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            // Returns an empty string for every name, instead of throwing like the other mappers.
            return (string.Empty);
        }
    }
}
