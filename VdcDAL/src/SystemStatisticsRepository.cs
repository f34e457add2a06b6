/*
 * Fetches one integer statistic for an entity and status pair. Both strings go into an identity,
 * and Repository<int>.FindOne runs the selection factory's command with a result factory. Any
 * SqlException is rethrown as one of the repository exception types.
 */
namespace VdcDAL
{
using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

using VdcDAL.DbBroker.Generic;

    public class SystemStatisticsRepository : Repository<int>
    {
        private string databaseName = null;

        public SystemStatisticsRepository(string databaseName) : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        public int GetSystemStatistics(string entity, string status)
        {
            ISelectionFactory<GetSystemStatisticsIdentity> factory = new global::GetSystemStatisticsSelectionFactory();
            try
            {
                GetSystemStatisticsIdentity getSystemStatisticsIdentity = new GetSystemStatisticsIdentity(entity, status);
                return base.FindOne(factory, new GetSystemStatisticsFactory(), getSystemStatisticsIdentity);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
            // HandleSqlException throws on every path. As a void call, though, the compiler cannot
            // know that, so this return exists only to compile.
            return 0; 
        }
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // Number 50000 is sorted by State. State 1 becomes a validation error built from a
            // "parameter:message" text, and State 2 becomes a concurrency violation. Every other
            // Number or State becomes RepositoryFailureException.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        string[] tokens = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(tokens[0]), tokens[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }
}
