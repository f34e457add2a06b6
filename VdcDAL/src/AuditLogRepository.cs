using System;
using System.Data.SqlClient;
using System.Collections.Generic;

using System.Transactions;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// Repository to support CRUD functionality for entity AuditLog.
	/// </summary>
	public class AuditLogRepository : Repository<AuditLog>
	{
		private string databaseName;

        /// <summary>
		/// Repository constructor.  Connects to database by connection string name.
		/// </summary>
		/// <param name="databaseName">The connection string name from the configuration file.</param>
		public AuditLogRepository(string databaseName)
			: base(databaseName)
		{
			this.databaseName = databaseName;
		}

		/// <summary>
		/// Returns a collection of all objects present in the database.
		/// </summary>
		/// <returns></returns>
		public List<AuditLog> GetAllFromAuditLog()
		{
			// Created outside the try so the catch can pass it to HandleSqlException for name
			// mapping.
			ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromAuditLogSelectionFactory();
			try
			{
				NullableIdentity nullableIdentity = new NullableIdentity();
				return Find<NullableIdentity>(selectionFactory, new GetAllFromAuditLogFactory(), nullableIdentity);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}
			// Reached only if HandleSqlException returns, which it never does because every path
			// throws; it satisfies the compiler.
			return new List<AuditLog>();
		}

		/// <summary>
		/// Returns a collection of AuditLog objects from a user-defined statement.
		/// </summary>
		/// <param name="query">string - optional parameter indicating user defined where section</param>
		/// <returns></returns>
		public List<AuditLog> GetAuditLogsBySql(string query)
		{
			// The query string goes to the SQL selection factory as a full statement, not as a
			// parameter.
			ISelectionFactory<string> selectionFactory = new DbCommandFromSqlSelectionFactory();
			try
			{
				return Find<string>(selectionFactory, new GetAllFromAuditLogFactory(), query);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}
			return new List<AuditLog>();
		}
		
		/// <summary>
		/// Returns an instance of AuditLog representing an individual database record, keyed by audit_log_id.
		/// </summary>
		/// <param name="audit_log_id">Int64</param>
		/// <returns></returns>
		public AuditLog GetAuditLogByAuditLogId(long audit_log_id)
		{
			ISelectionFactory<long> selectionFactory = new GetAuditLogByAuditLogIdSelectionFactory();
			try
			{
				// FindOne is expected to return one record; what happens on no match depends on
				// the base repository.
				return FindOne<long>(selectionFactory, new GetAuditLogByAuditLogIdFactory(), audit_log_id);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}
			// Unreachable, because HandleSqlException always throws; it only satisfies the
			// compiler.
			return new AuditLog();
		}
		
		/// <summary>
		/// Returns a collection of AuditLog objects.
		/// </summary>
		/// <param name="date">DateTime</param>
		/// <returns></returns>
		public List<AuditLog> GetAuditLogLaterThenDate(DateTime date)
		{
			ISelectionFactory<DateTime> selectionFactory = new GetAuditLogLaterThenDateSelectionFactory();
			try
			{
				return Find<DateTime>(selectionFactory, new GetAuditLogLaterThenDateFactory(), date);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}
			return new List<AuditLog>();
		}

        /// <summary>
        /// Inserts an instance of an AuditLog object.
        /// </summary>
		/// <param name="auditLog">AuditLog object.</param>
        public void Add(AuditLog auditLog)
        {
            // Failures in Add are turned into repository exceptions by HandleSqlException; none
            // escapes as a raw SqlException.
            AuditLogInsertFactory insertFactory = new AuditLogInsertFactory();

            try
            {
                Add(insertFactory, auditLog);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, insertFactory);
            }
        }
        
        /// <summary>
        /// Removes a AuditLog record from the database, based on the record's identity.
        /// </summary>
		/// <param name="audit_log_id">Int64</param>
        public void Remove(long audit_log_id)
        {
            IDeleteFactory<long> deleteFactory = new AuditLogDeleteFactory();

            try
            {
                Remove<long>(deleteFactory, audit_log_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, deleteFactory);
            }
        }

		/// <summary>
		/// Removes log older then specified datetime
		/// </summary>
		/// <param name="date"></param>
		public void RemoveAuditLogOlderThenDateTime(DateTime date)
		{
			// The same delete factory serves three key types, each through its own
			// IDeleteFactory<T>; the generic argument chooses the delete.
			IDeleteFactory<DateTime> deleteFactory = new AuditLogDeleteFactory();
			try
			{
				Remove<DateTime>(deleteFactory, date);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, deleteFactory);
			}
		}


		/// <summary>
		/// Removes all AuditAlert messages from audit_log holded by VDS with ID=vdsId
		/// </summary>
		/// <param name="vdsId"></param>
		/// <param name="logType"></param>
		public void RemoveAuditAlertLogByVdsIDAndType(int vdsId, int logType)
		{
			IDeleteFactory<LogVdsIdLogTypePair> deleteFactory = new AuditLogDeleteFactory();
			try
			{
				// vdsId and logType are wrapped in one pair object, since the delete factory takes
				// a single identity.
				Remove<LogVdsIdLogTypePair>(deleteFactory,new LogVdsIdLogTypePair(vdsId,logType));
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, deleteFactory);
			}
		}

		/// <summary>
		/// Removes all AuditAlert messages from audit_log holded by VDS with ID=vdsId
		/// - If removeConfigAlerts is true then remove CONFIGURED alerts in addition to ERROR/WARNING alerts
		/// </summary>
		/// <param name="vdsId"></param>
		/// <param name="removeConfigAlerts"></param>
		public void RemoveAuditLogAlertsByVdsID(int vdsId, Boolean removeConfigAlerts)
		{
			IDeleteFactory<LogVdsIdFlagPair> deleteFactory = new AuditLogDeleteFactory();
			try
			{
				// removeConfigAlerts travels with the VDS id in one pair; its effect is decided by
				// the delete factory and procedure.
				Remove<LogVdsIdFlagPair>(deleteFactory, new LogVdsIdFlagPair(vdsId, removeConfigAlerts));
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, deleteFactory);
			}
		}

        /// <summary>
        /// Updates an existing AuditLog object record.
        /// </summary>
		/// <param name="auditLog">AuditLog object.</param>
        public void Save(AuditLog auditLog)
        {
            AuditLogUpdateFactory updateFactory = new AuditLogUpdateFactory();

            try
            {
                Save(updateFactory, auditLog);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, updateFactory);
            }
        }

        /// <summary>
        /// Error 50000 is the number SQL Server gives to user-raised errors; State 1 means
        /// validation and State 2 means a concurrency conflict. Always throws.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
		{
			// descriptive boundary - do NOT change or remove
			if (ex.Number == 50000)
			{
				string[] info;
				switch (ex.State)
				{
					case 1:
						// State 1 messages must look like "param:message"; with no colon info[1]
						// throws IndexOutOfRangeException, and an unknown param throws
						// ArgumentException.
						info = ex.Errors[0].Message.Split(':');
						throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(info[0]), info[1], ex);
					case 2:
						throw new ConcurrencyViolationException(ex.Message, ex);
				}
			}
			// Any other number or state, including 50000 with a different state, becomes a generic
			// failure.
			throw new RepositoryFailureException(ex);
		}
	}
}
