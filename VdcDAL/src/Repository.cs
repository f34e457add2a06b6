/*
 * Runs database commands for one domain type through Enterprise Library, with the SQL built by
 * pluggable factories. Find and FindOne get a command from a selection factory, execute it and
 * hand each row to a domain-object factory; Add, Remove and Save run insert, delete and update
 * factories' commands without reading rows. Every command gets the configured timeout and is
 * bracketed by optional log lines: before execution with its parameters, after execution with the
 * elapsed milliseconds. Derived repositories such as tags_user_group_mapRepository wrap these
 * calls and translate SqlException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcUtils;

namespace VdcDAL
{
	public class Repository<TDomainObject>
	{
		#region Private Properties

		private string databaseName;
		private Database db;
		/// <summary>
		/// Timeout in seconds, read once from configuration in the constructor and applied to every
		/// command, inserts, deletes and updates included.
		/// </summary>
		private int selectCommandTimeout;

		#endregion

		public Repository(string databaseName)
		{
			this.databaseName = databaseName;

			// Initialize the building blocks to talk to the database
			db = DatabaseFactory.CreateDatabase(databaseName);
			selectCommandTimeout = Config.GetValue<int>(ConfigValues.SelectCommandTimeout);
		}

		#region Queries

		/// <summary>
		/// Returns every row as a domain object, in reader order; no rows gives an empty list,
		/// never null.
		/// </summary>
		public List<TDomainObject> Find<TIdentity>(
			ISelectionFactory<TIdentity> selectionFactory,
			IDomainObjectFactory<TDomainObject> domainObjectFactory,
			TIdentity identity)
		{
			List<TDomainObject> result = new List<TDomainObject>();

			// The command is disposed when the block ends, even if execution or row construction
			// throws.
			using (DbCommand command = selectionFactory.ConstructSelectCommand(db, identity))
			{
				command.CommandTimeout = selectCommandTimeout;

				LogBeforeCommand(command);
				// The start time is taken after the before-log, so the logged duration covers
				// execution plus reading and constructing every row.
				DateTime startTime = DateTime.Now;

				// The reader is disposed before the after-log runs; the after-log is skipped
				// entirely when anything inside throws.
				using (IDataReader reader = db.ExecuteReader(command))
				{
					while (reader.Read())
					{
						result.Add(domainObjectFactory.Construct(reader));
					}
				}

				LogAfterCommand(command, startTime);
			}

			return result;
		}

		/// <summary>
		/// Reads at most one row: with no rows it returns default(TDomainObject), and rows after
		/// the first are never constructed.
		/// </summary>
		public TDomainObject FindOne<TIdentity>(
			ISelectionFactory<TIdentity> selectionFactory,
			IDomainObjectFactory<TDomainObject> domainObjectFactory,
			TIdentity identity)
		{
			TDomainObject result = default(TDomainObject);

			using (DbCommand command = selectionFactory.ConstructSelectCommand(db, identity))
			{
				command.CommandTimeout = selectCommandTimeout;

				LogBeforeCommand(command);
				DateTime startTime = DateTime.Now;

				using (IDataReader reader = db.ExecuteReader(command))
				{
					if (reader.Read())
					{
						result = domainObjectFactory.Construct(reader);
					}
				}

				LogAfterCommand(command, startTime);
			}

			return result;
		}

		#endregion

		#region Commands

		/// <summary>
		/// Runs the insert and then lets the factory copy a generated identity back onto domainObj.
		/// </summary>
		public void Add(IInsertFactory<TDomainObject> insertFactory, TDomainObject domainObj)
		{
			using (DbCommand command = insertFactory.ConstructInsertCommand(db, domainObj))
			{
				command.CommandTimeout = selectCommandTimeout;

                LogBeforeCommand(command);
                DateTime startTime = DateTime.Now;

				db.ExecuteNonQuery(command);
				// SetNewID must run after ExecuteNonQuery, since only then does the command hold
				// values the procedure returned.
				insertFactory.SetNewID(db, command, domainObj);

                LogAfterCommand(command, startTime);
            }
		}

		/// <summary>
		/// Deletes by an identity object whose type can differ from TDomainObject, for example a
		/// Guid or a composite key class.
		/// </summary>
		public void Remove<TIdentityObject>(
			IDeleteFactory<TIdentityObject> deleteFactory,
			TIdentityObject identityObj)
		{
			using (DbCommand command = deleteFactory.ConstructDeleteCommand(db, identityObj))
			{
				command.CommandTimeout = selectCommandTimeout;

                LogBeforeCommand(command);
                DateTime startTime = DateTime.Now;

				db.ExecuteNonQuery(command);

                LogAfterCommand(command, startTime);
            }
		}

		/// <summary>
		/// Runs the factory's update command; the affected-row count from ExecuteNonQuery is
		/// discarded.
		/// </summary>
		public void Save(
			IUpdateFactory<TDomainObject> updateFactory,
			TDomainObject domainObj)
		{
			using (DbCommand command = updateFactory.ConstructUpdateCommand(db, domainObj))
			{
				command.CommandTimeout = selectCommandTimeout;

                LogBeforeCommand(command);
                DateTime startTime = DateTime.Now;

				db.ExecuteNonQuery(command);

                LogAfterCommand(command, startTime);
            }
		}

		#endregion

        //////////////////////
        // Tracing support
        /////////////////////

        #region Tracing

        private static void LogBeforeCommand(DbCommand command)
        {
            // Nothing is built unless the LogDBCommands setting is true; the setting is looked up
            // on each call rather than kept in the repository.
            if (command != null && Config.GetValue<bool>(ConfigValues.LogDBCommands))
            {
                char seperator = ' ';
                string stringQuotes = "";
                string query = string.Empty;
                // Builds " name=value,name=value": a space before the first pair, a comma before
                // each later one.
                for (int i = 0; i < command.Parameters.Count; i++)
                {
                    if (Repository<TDomainObject>.IsStringDBType(command.Parameters[i].DbType))
                    {
                        stringQuotes = "'";
                    }
                    else
                    {
                        stringQuotes = "";
                    }
                    // For parameters name (String, "x") and id (Int32, 5) the text is "
                    // name='x',id=5"; a null Value adds nothing between the quotes.
                    query = query + seperator + command.Parameters[i].ParameterName + '=' + stringQuotes + command.Parameters[i].Value + stringQuotes;
                    seperator = ',';
                }
                // Example: "[DB-] dbo.GetRoleByName  name='admin' ".
                QLogger.Instance.InfoFormat("[DB-] {0} {1} ", command.CommandText, query);
            }
        }

        /// <summary>
        /// Logs the elapsed time since startTime, with the command text shortened to its verb for
        /// plain SQL.
        /// </summary>
        private void LogAfterCommand(DbCommand command, DateTime startTime)
        {
            if (command != null && Config.GetValue<bool>(ConfigValues.LogDBCommands))
            {
                DateTime currTime = DateTime.Now;
                TimeSpan duration = currTime - startTime;

                // Text starting with SELECT, INSERT, UPDATE or DELETE in any case is reduced to
                // that keyword; a stored-procedure name such as dbo.GetRoleByName is logged in
                // full.
                string commandText = command.CommandText.Trim();
                string commandTextUpperCase = commandText.ToUpper();
                if (commandTextUpperCase.StartsWith("SELECT"))
                {
                    commandText = "SELECT";
                }
                else if (commandTextUpperCase.StartsWith("INSERT"))
                {
                    commandText = "INSERT";
                }
                else if (commandTextUpperCase.StartsWith("UPDATE"))
                {
                    commandText = "UPDATE";
                }
                else if (commandTextUpperCase.StartsWith("DELETE"))
                {
                    commandText = "DELETE";
                }

                 QLogger.Instance.InfoFormat("[DB+] {0} ({1} mSec) ", commandText, duration.TotalMilliseconds);
            }
        }

        /// <summary>
        /// True for the text, date/time, Guid and Xml types whose values the before-log wraps in
        /// single quotes; numeric and other types are logged bare.
        /// </summary>
        private static Boolean IsStringDBType(DbType type)
        {
            switch (type)
            {
                case DbType.AnsiString:
                case DbType.AnsiStringFixedLength:
                case DbType.Date:
                case DbType.DateTime:
                case DbType.DateTime2:
                case DbType.Guid:
                case DbType.String:
                case DbType.StringFixedLength:
                case DbType.Time:
                case DbType.Xml:
                    return true;
                default:
                    return false;
            }
        }

        #endregion

    }
}
