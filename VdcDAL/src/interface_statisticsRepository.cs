/*
 * Adds, removes and saves interface_statistics through the base Repository, each time with the
 * matching factory. That factory builds the command and doubles as the parameter-name mapper. A
 * SqlException is handed, with that factory, to HandleSqlException, which replaces it with a
 * repository exception.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
namespace VdcDAL
{
	public class interface_statisticsRepository : Repository<interface_statistics>
	{
		private string databaseName;

		public interface_statisticsRepository(string databaseName) : base(databaseName)
		{
			this.databaseName = databaseName;
		}
		public void Add(interface_statistics interface_statistics)
		{
			IInsertFactory<interface_statistics> insertFactory = new interface_statisticsInsertFactory();
			try
			{
				base.Add(insertFactory, interface_statistics);
			}
			catch (SqlException ex1)
			{
				HandleSqlException(ex1, insertFactory);
			}
		}
		public void Remove(System.Guid id)
		{
			IDeleteFactory<System.Guid> deleteFactory = new interface_statisticsDeleteFactory();
			try
			{
				base.Remove<System.Guid>(deleteFactory, id);
			}
			catch (SqlException ex1)
			{
				HandleSqlException(ex1, deleteFactory);
			}
		}
		public void Save(interface_statistics interface_statistics)
		{
			IUpdateFactory<interface_statistics> updateFactory = new interface_statisticsUpdateFactory();
			try
			{
				base.Save(updateFactory, interface_statistics);
			}
			catch (SqlException ex1)
			{
				HandleSqlException(ex1, updateFactory);
			}
		}
		/// <summary>
		/// Error number 50000 is what SQL Server reports for RAISERROR with an ad hoc message, and
		/// its State selects the exception to throw. State 1 expects the first message in the form
		/// "parameter:text". For example, "id:bad value" yields a RepositoryValidationException for
		/// the property mapped from "id", with the text "bad value". State 2 yields a
		/// ConcurrencyViolationException. Anything else yields a RepositoryFailureException.
		/// </summary>
		private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
		{
			if (ex.Number == 50000)
			{
				string[] sqlexceptionerrorinfo_messagesplit;
				switch (ex.State)
				{
					case 1:
						sqlexceptionerrorinfo_messagesplit = ex.Errors[0].Message.Split(':');
						throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(sqlexceptionerrorinfo_messagesplit[0]), sqlexceptionerrorinfo_messagesplit[1], ex);
					case 2:
						throw new ConcurrencyViolationException(ex.Message, ex);
				}
			}
			throw new RepositoryFailureException(ex);
		}
	}
}
