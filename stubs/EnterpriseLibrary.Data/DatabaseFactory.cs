// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory (not served): makes a Database from
// a named connection string of the application's config file and the provider its providerName names.
using System;
using System.Configuration;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        /// <summary>
        /// The Database for the connection string called name in the config file's connectionStrings.
        /// </summary>
        public static Database CreateDatabase(string name)
        {
            Guard.ArgumentNotNullOrEmpty(name, "name");
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];
            if (settings == null)
                throw new ConfigurationErrorsException(string.Format("The connection string '{0}' is not in the configuration file.", name));
            if (string.IsNullOrEmpty(settings.ProviderName))
                throw new ConfigurationErrorsException(string.Format("The connection string '{0}' names no providerName.", name));

            DbProviderFactory factory = GetProviderFactory(settings.ProviderName);
            if (SqlProvider.IsSqlProvider(settings.ProviderName))
                return new SqlDatabase(settings.ConnectionString, factory);
            return new Database(settings.ConnectionString, factory);
        }

        /// <summary>
        /// Npgsql is referenced here and served directly (with its legacy timestamp mapping); any other provider must be registered
        /// with DbProviderFactories (machine.config or the application's system.data section).
        /// </summary>
        private static DbProviderFactory GetProviderFactory(string providerName)
        {
            if (string.Equals(providerName, "Npgsql", StringComparison.OrdinalIgnoreCase))
            {
                // The callers pass local DateTimes as DbType.DateTime for zone-less columns; this
                // keeps Npgsql taking them as timestamp (without time zone) of any Kind.
                AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
                return Npgsql.NpgsqlFactory.Instance;
            }
            return DbProviderFactories.GetFactory(providerName);
        }
    }
}
