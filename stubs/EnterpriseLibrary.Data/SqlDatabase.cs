// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.Sql (not served): the Database for connection
// strings whose providerName is System.Data.SqlClient.
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    /// <summary>
    /// SQL Server names its parameters with a leading '@'.
    /// </summary>
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString, DbProviderFactory dbProviderFactory)
            : base(connectionString, dbProviderFactory)
        {
        }

        public override string BuildParameterName(string name)
        {
            if (name != null && name.Length > 0 && name[0] != SqlProvider.ParameterToken)
                return SqlProvider.ParameterToken + name;
            return name;
        }
    }
}
