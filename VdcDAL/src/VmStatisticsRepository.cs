using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Transactions;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// Repository to support CRUD functionality for entity VmStatistics.
	/// </summary>
	public class VmStatisticsRepository : Repository<VmStatistics>
	{
		private string databaseName;

        /// <summary>
		/// Repository constructor.  Connects to database by connection string name.
		/// </summary>
		/// <param name="databaseName">The connection string name from the configuration file.</param>
		public VmStatisticsRepository(string databaseName)
			: base(databaseName)
		{
			this.databaseName = databaseName;
		}
		
		/// <summary>
		/// Returns an instance of VmStatistics representing an individual database record, keyed by vm_guid.
		/// </summary>
		/// <param name="vm_guid">Guid</param>
		/// <returns></returns>
		public VmStatistics GetVmStatisticsByVmGuid(Guid vm_guid)
		{
			// Kept outside the try so the catch can map parameter names through it.
			ISelectionFactory<Guid> selectionFactory = new GetVmStatisticsByVmGuidSelectionFactory();
			try
			{
				return FindOne<Guid>(selectionFactory, new GetVmStatisticsByVmGuidFactory(), vm_guid);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}
			// Unreachable, because HandleSqlException always throws; it exists for the compiler.
			return new VmStatistics();
		}
		
		/// <summary>
		/// Returns a collection of all objects present in the database.
		/// </summary>
		/// <returns></returns>
		public List<VmStatistics> GetAllFromVmStatistics()
		{
			ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromVmStatisticsSelectionFactory();
			try
			{
				NullableIdentity nullableIdentity = new NullableIdentity();
				// The empty NullableIdentity fills the generic slot; the select-all procedure
				// takes no inputs.
				return Find<NullableIdentity>(selectionFactory, new GetAllFromVmStatisticsFactory(), nullableIdentity);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}
			// Unreachable after the catch, which always throws.
			return new List<VmStatistics>();
		}

        /// <summary>
        /// Inserts an instance of an VmStatistics object.
        /// </summary>
		/// <param name="vmStatistics">VmStatistics object.</param>
        public void Add(VmStatistics vmStatistics)
        {
            VmStatisticsInsertFactory insertFactory = new VmStatisticsInsertFactory();

            try
            {
                // SqlExceptions are turned into repository exceptions; callers never see a raw
                // SqlException.
                Add(insertFactory, vmStatistics);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, insertFactory);
            }
        }
        
        /// <summary>
        /// Removes a VmStatistics record from the database, based on the record's identity.
        /// </summary>
		/// <param name="vm_guid">Guid</param>
        public void Remove(Guid vm_guid)
        {
            IDeleteFactory<Guid> deleteFactory = new VmStatisticsDeleteFactory();

            try
            {
                // vm_guid is the record key; the base Remove decides what happens when no row
                // matches.
                Remove<Guid>(deleteFactory, vm_guid);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, deleteFactory);
            }
        }

        /// <summary>
        /// Updates an existing VmStatistics object record.
        /// </summary>
		/// <param name="vmStatistics">VmStatistics object.</param>
        public void Save(VmStatistics vmStatistics)
        {
            VmStatisticsUpdateFactory updateFactory = new VmStatisticsUpdateFactory();

            try
            {
                Save(updateFactory, vmStatistics);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, updateFactory);
            }
        }

        /// <summary>
        /// 50000 marks user-raised server errors; State 1 is validation in the form
        /// "param:message", State 2 is concurrency. Every path throws.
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
						// Only the first error is parsed; a message with no colon makes info[1]
						// throw IndexOutOfRangeException.
						info = ex.Errors[0].Message.Split(':');
						throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(info[0]), info[1], ex);
					case 2:
						throw new ConcurrencyViolationException(ex.Message, ex);
				}
			}
			// Anything not recognised above, including 50000 with another state, is wrapped as a
			// generic failure.
			throw new RepositoryFailureException(ex);
		}
	}
}
