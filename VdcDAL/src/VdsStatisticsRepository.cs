using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Transactions;

using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
	/// Repository to support CRUD functionality for entity VdsStatistics.
	/// </summary>
	public class VdsStatisticsRepository : Repository<VdsStatistics>
	{
		private string databaseName;

        /// <summary>
		/// Repository constructor.  Connects to database by connection string name.
		/// </summary>
		/// <param name="databaseName">The connection string name from the configuration file.</param>
		public VdsStatisticsRepository(string databaseName)
			: base(databaseName)
		{
			this.databaseName = databaseName;
		}
		
		/// <summary>
		/// Returns an instance of VdsStatistics representing an individual database record, keyed by vds_id.
		/// </summary>
		/// <param name="vds_id">Int32</param>
		/// <returns></returns>
		public VdsStatistics GetVdsStatisticsByVdsId(int vds_id)
		{
			// Created before the try so the handler can map parameter names from validation
			// errors.
			ISelectionFactory<int> selectionFactory = new GetVdsStatisticsByVdsIdSelectionFactory();
			try
			{
				return FindOne<int>(selectionFactory, new GetVdsStatisticsByVdsIdFactory(), vds_id);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}
			// Unreachable, because HandleSqlException always throws; it only satisfies the
			// compiler.
			return new VdsStatistics();
		}
		
		/// <summary>
		/// Returns a collection of all objects present in the database.
		/// </summary>
		/// <returns></returns>
		public List<VdsStatistics> GetAllFromVdsStatistics()
		{
			ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromVdsStatisticsSelectionFactory();
			try
			{
				NullableIdentity nullableIdentity = new NullableIdentity();
				// The select-all procedure takes no inputs; the NullableIdentity is a placeholder
				// for the generic call.
				return Find<NullableIdentity>(selectionFactory, new GetAllFromVdsStatisticsFactory(), nullableIdentity);
			}
			catch (SqlException ex)
			{
				HandleSqlException(ex, selectionFactory);
			}
			return new List<VdsStatistics>();
		}

        /// <summary>
        /// Inserts an instance of an VdsStatistics object.
        /// </summary>
		/// <param name="vdsStatistics">VdsStatistics object.</param>
        public void Add(VdsStatistics vdsStatistics)
        {
            VdsStatisticsInsertFactory insertFactory = new VdsStatisticsInsertFactory();

            try
            {
                // Insert errors are turned into repository exceptions by HandleSqlException.
                Add(insertFactory, vdsStatistics);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, insertFactory);
            }
        }
        
        /// <summary>
        /// Removes a VdsStatistics record from the database, based on the record's identity.
        /// </summary>
		/// <param name="vds_id">Int32</param>
        public void Remove(int vds_id)
        {
            IDeleteFactory<int> deleteFactory = new VdsStatisticsDeleteFactory();

            try
            {
                // vds_id is the record key; behaviour when no row matches depends on the base
                // Remove.
                Remove<int>(deleteFactory, vds_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, deleteFactory);
            }
        }

        /// <summary>
        /// Updates an existing VdsStatistics object record.
        /// </summary>
		/// <param name="vdsStatistics">VdsStatistics object.</param>
        public void Save(VdsStatistics vdsStatistics)
        {
            VdsStatisticsUpdateFactory updateFactory = new VdsStatisticsUpdateFactory();

            try
            {
                Save(updateFactory, vdsStatistics);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, updateFactory);
            }
        }

        /// <summary>
        /// Number 50000 means a user-raised error: State 1 maps to a validation error, State 2 to a
        /// concurrency violation. Always throws.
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
						// Expects "param:message"; a missing colon throws IndexOutOfRangeException
						// and an unknown param throws ArgumentException from the mapper.
						info = ex.Errors[0].Message.Split(':');
						throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(info[0]), info[1], ex);
					case 2:
						throw new ConcurrencyViolationException(ex.Message, ex);
				}
			}
			// All other errors, including unhandled states of 50000, become
			// RepositoryFailureException.
			throw new RepositoryFailureException(ex);
		}
	}
}
