// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.Sql.Configuration (not served): the provider name
// and parameter token by which DatabaseFactory and SqlDatabase know SQL Server.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql.Configuration
{
    public static class SqlProvider
    {
        public const string ProviderName = "System.Data.SqlClient";

        public const char ParameterToken = '@';

        public static bool IsSqlProvider(string providerName)
        {
            return string.Equals(providerName, ProviderName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
