/*
 * Provides lookup, insert, delete and update of async_tasks rows through the generic Repository
 * base. Each method builds the matching factory and calls the inherited operation. On SqlException
 * it passes the factory, as a name mapper, to HandleSqlException, which converts the error into a
 * repository exception and always throws.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
namespace VdcDAL
{
    // Repository for async_tasks

    public class async_tasksRepository : Repository<async_tasks>
    {
        private string databaseName;

        public async_tasksRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        public List<async_tasks> GetAllFromasync_tasks()
        {
            ISelectionFactory<NullableIdentity> factory = new GetAllFromasync_tasksSelectionFactory();

            try
            {
                // Fetching all rows needs no key; an empty NullableIdentity only satisfies Find's
                // typed argument.
                NullableIdentity ignore = new NullableIdentity();
                return this.Find(factory, new GetAllFromasync_tasksFactory(), ignore);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            // Unreached, because HandleSqlException never returns normally; the return is required
            // only because C# cannot see that.
            return new List<async_tasks>();
        }
        public async_tasks Getasync_tasksBytask_id(Guid task_id)
        {
            ISelectionFactory<Guid> factory = new Getasync_tasksBytask_idSelectionFactory();

            try
            {
                // FindOne builds a single async_tasks from the row found by task_id, using
                // Getasync_tasksBytask_idFactory to read its columns.
                return this.FindOne(factory, new Getasync_tasksBytask_idFactory(), task_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new async_tasks();
        }

        public void Add(async_tasks async_tasks)
        {
            async_tasksInsertFactory factory = new async_tasksInsertFactory();

            try
            {
                Add(factory, async_tasks);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        public void Remove(Guid task_id)
        {
            IDeleteFactory<Guid> factory = new async_tasksDeleteFactory();

            try
            {
                Remove(factory, task_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        public void Save(async_tasks async_tasks)
        {
            async_tasksUpdateFactory factory = new async_tasksUpdateFactory();

            try
            {
                Save(factory, async_tasks);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }
        /// <summary>
        /// Error 50000 marks a message raised from SQL. State 1 means 'parameter:message', which is
        /// split at ':' and mapped to a property for RepositoryValidationException. State 2 means
        /// ConcurrencyViolationException, and any other error, including other numbers, becomes
        /// RepositoryFailureException.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
                string[] erroParams;
                switch (ex.State)
                {
                    case 1:
                        erroParams = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(erroParams[0]), erroParams[1], ex);
                    case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }
    }

}
