/*
 * Loads every event_audit_log_subscriber row through the base Repository's Find, which takes a
 * selection factory for the command and a row factory for the objects. Any SqlException goes to
 * HandleSqlException, which throws on every path.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
namespace VdcDAL
{
    public class event_audit_log_subscriberRepository : Repository<event_audit_log_subscriber>
    {
        private string databaseName;
        public event_audit_log_subscriberRepository(string databaseName) : base(databaseName)
        {
            this.databaseName = databaseName;
        }
        public List<event_audit_log_subscriber> GetAllFromevent_audit_log_subscriber()
        {
            ISelectionFactory<NullableIdentity> selectFactory = new GetAllFromevent_audit_log_subscriberSelectionFactory();
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                return Find<NullableIdentity>(selectFactory, new GetAllFromevent_audit_log_subscriberFactory(), nullableIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectFactory);
            }
            return new List<event_audit_log_subscriber>();
        }
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // 50000 is SQL Server's number for a RAISERROR that carries message text. State 1 is
            // read as "parameter:text" and turned into a validation exception, State 2 means a
            // concurrency conflict, and anything else becomes RepositoryFailureException.
            if (ex.Number == 50000)
            {
                switch(ex.State)
                {
                    case 1:
                        var args = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(args[0]),args[1], ex);
                    case 2:
                         throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }
}
