// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.Database (not served): builds stored-procedure
// commands and runs them through the ADO.NET provider factory given by the connection string's providerName.
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    /// <summary>
    /// One database: a connection string and the provider factory that makes its connections,
    /// commands and parameters. Each Execute call opens its own connection.
    /// </summary>
    public class Database
    {
        private readonly string connectionString;
        private readonly DbProviderFactory dbProviderFactory;

        public Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            Guard.ArgumentNotNullOrEmpty(connectionString, "connectionString");
            Guard.ArgumentNotNull(dbProviderFactory, "dbProviderFactory");
            this.connectionString = connectionString;
            this.dbProviderFactory = dbProviderFactory;
        }

        public string ConnectionString
        {
            get { return connectionString; }
        }

        public DbProviderFactory DbProviderFactory
        {
            get { return dbProviderFactory; }
        }

        /// <summary>
        /// A new, closed connection to this database.
        /// </summary>
        public DbConnection CreateConnection()
        {
            DbConnection connection = dbProviderFactory.CreateConnection();
            connection.ConnectionString = connectionString;
            return connection;
        }

        /// <summary>
        /// The name a parameter gets in the provider's command; the names are used as given.
        /// </summary>
        public virtual string BuildParameterName(string name)
        {
            return name;
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            Guard.ArgumentNotNullOrEmpty(storedProcedureName, "storedProcedureName");
            return CreateCommand(CommandType.StoredProcedure, storedProcedureName);
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            Guard.ArgumentNotNullOrEmpty(query, "query");
            return CreateCommand(CommandType.Text, query);
        }

        private DbCommand CreateCommand(CommandType commandType, string commandText)
        {
            DbCommand command = dbProviderFactory.CreateCommand();
            command.CommandType = commandType;
            command.CommandText = commandText;
            return command;
        }

        public void AddParameter(DbCommand command, string name, DbType dbType, int size, ParameterDirection direction, object value)
        {
            Guard.ArgumentNotNull(command, "command");
            DbParameter parameter = dbProviderFactory.CreateParameter();
            parameter.ParameterName = BuildParameterName(name);
            parameter.DbType = dbType;
            parameter.Size = size;
            parameter.Direction = direction;
            // An enum goes as its number (the providers take only the underlying type).
            if (value is Enum)
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            AddParameter(command, name, dbType, 0, ParameterDirection.Input, value);
        }

        public void AddOutParameter(DbCommand command, string name, DbType dbType, int size)
        {
            AddParameter(command, name, dbType, size, ParameterDirection.Output, DBNull.Value);
        }

        public object GetParameterValue(DbCommand command, string name)
        {
            Guard.ArgumentNotNull(command, "command");
            return command.Parameters[BuildParameterName(name)].Value;
        }

        /// <summary>
        /// Runs the command on a new connection; the connection closes when the reader does.
        /// </summary>
        public IDataReader ExecuteReader(DbCommand command)
        {
            Guard.ArgumentNotNull(command, "command");
            DbConnection connection = CreateConnection();
            try
            {
                connection.Open();
                command.Connection = connection;
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Runs the command on a new connection and gives the number of rows it touched; output
        /// parameters hold their values afterwards.
        /// </summary>
        public int ExecuteNonQuery(DbCommand command)
        {
            Guard.ArgumentNotNull(command, "command");
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                command.Connection = connection;
                return command.ExecuteNonQuery();
            }
        }
    }
}
