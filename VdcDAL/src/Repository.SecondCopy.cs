using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
	/// <summary>
    /// Implements a Repository pattern for working with objects.  Provides generic methods for determining equality between and sorting objects, including those containing lists of DomainObjects.
	/// </summary>
    /// <typeparam name="TDomainObject">The type of entity with which the repository instance is concerned</typeparam>
	public class Repository<TDomainObject> : IRepository<TDomainObject>
	{
        #region Private members
        string databaseName;
        #endregion

		#region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public Repository(string databaseName)
        {
            this.databaseName = databaseName;
        }	
		#endregion
		
		/// <summary>
		/// Simple method for retrieving a collection of all objects of type TDomainObject using a well-defined factory supplied by the caller.
		/// </summary>
		/// <param name="selectFactory">A well-defined factory responsible for supplying the appropriate command and parameters necessary to construct a collection of objects of type TDomainObject</param>
		/// <param name="objectFactory">The object concrete object factory for type TDomainObject obtained via an appropriate factory method already in hand</param>
		/// <param name="identityObject">The identity object supplied to criteria based selection factory methods</param>
		/// <returns>List<TDomainObject> containing objects of type TDomainObject selected from a datasource based on the selection factory's implementation. </returns>
		public List<TDomainObject> Find<TIdentityObject>(ISelectionFactory<TIdentityObject> selectFactory, IDomainObjectFactory<TDomainObject> objectFactory, TIdentityObject identityObject)
		{
			bool success = false;

			// A new Database and connection are made on every call.
			Database dc = DatabaseFactory.CreateDatabase(databaseName);
			DbUtil dbUtil = new DbUtil(dc, selectFactory, null, null);
			DbConnection conn = dc.CreateConnection();
			conn.Open();

			DbCommand command = selectFactory.ConstructSelectCommand(dc, identityObject);

			SqlException lastException = null;
			int retryConnectCount = 0, retryCount = 0;
			// The loop body runs again only after ResolveFind resets retryCount to 0, which
			// happens for timeout or connection errors.
			do
				try
				{
					// Any error but a retried SqlException leaves 1 here, so the finally disposes the connection.
					retryCount = 1;
					Trace.WriteLine(dbUtil.GetDbLink(), "VdcDAL.Repository");
					using (IDataReader reader = dc.ExecuteReader(command))
					{
						var objectList = new List<TDomainObject>();
						while (reader.Read())
						{
							objectList.Add(objectFactory.Construct(reader));
						}
						success = true;

						return objectList;
					}
				}
				catch (SqlException ex)
				{
					lastException = ex;
					retryCount = ResolveFind<TIdentityObject>(ref retryConnectCount, ex, conn);
				}
				finally
				{
					// After ResolveFind closes the connection, it is reopened here, trying up to
					// three times.
					if (!success && conn.State == System.Data.ConnectionState.Closed)
					{
						retryConnectCount = 0;
						do
						{
							try
							{
								// Setting the counter to 3 ends the reopen loop as soon as one
								// attempt succeeds.
								conn.Open(); retryConnectCount = 3;
							}
							catch (SqlException ex1)
							{
								ResolveFind<TIdentityObject>(ref retryConnectCount, ex1, conn);
								retryConnectCount++;
							}
						} while (retryConnectCount < 3);
					}
					if (success || retryCount >= 1)
						conn.Dispose();
				}
			while (retryCount < 1);
			// Reached once retries stop; the last SqlException is rethrown.
			throw lastException;
		}
		private int ResolveFind<TIdentityObject>(ref int retryConnectCount, SqlException ex, DbConnection conn)
		{
			int retryCount = 1;
			// Only error numbers -2 and 11 with fewer than three prior attempts qualify for a
			// retry.
			if ((ex.Number == -2 || ex.Number == 11) && retryConnectCount < 3) //-2 is a timeout issue, 11 a connection to SqlServer
			{
				if (conn.State == System.Data.ConnectionState.Open)
				{
					conn.Close();
					Trace.WriteLine(string.Format("Retry Find: {0}", typeof(TIdentityObject).Name), "VdcDAL.Repository");
					// The back-off grows tenfold: 1, 10, then 100 milliseconds as
					// retryConnectCount goes 0, 1, 2.
					System.Threading.Thread.Sleep((int)Math.Pow(10, retryConnectCount++));
					retryCount = 0;
				}
			}
			return retryCount;
		}

	}
}
