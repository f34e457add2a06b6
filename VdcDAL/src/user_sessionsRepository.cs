using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Provides access to the persistent layer of the BK entity: user_sessions
    /// </summary>
	public class user_sessionsRepository : Repository<user_sessions>
    {
        private string databaseName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="user_sessionsRepository"/> class.
        /// </summary>
        /// <param name="databaseName">Name of the database.</param>
        public user_sessionsRepository(string databaseName) : base(databaseName)
        {
            this.databaseName = databaseName;
        }

        /// <summary>
        /// Gets all from user_sessions
        /// </summary>
        /// <returns>All the persistent user_sessions entities</returns>
        public List<user_sessions> GetAllFromuser_sessions()
        {
            // The factory is created outside the try block so the exception handler can use it to
            // map parameter names.
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromuser_sessionsSelectionFactory();
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                return base.Find(selectionFactory, new GetAllFromuser_sessionsFactory(), nullableIdentity);                
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, selectionFactory);
            }
            // Reached only if the handler returns, and HandleSqlException always throws.
            return new List<user_sessions>();
        }

        /// <summary>
        /// Gets The user_sessions meeting the selection criteria
        /// </summary>
        /// <param name="session_id">The session_id</param>
        /// <param name="user_id">The user_id</param>
        /// <returns>The persistent entity by session_id and user_id</returns>
        public user_sessions Getuser_sessionsBysession_idAndByuser_id(string session_id, Guid user_id)
        {
            ISelectionFactory<Getuser_sessionsBysession_idAndByuser_idIdentity> selectionFactory = new Getuser_sessionsBysession_idAndByuser_idSelectionFactory();
            try
            {
                Getuser_sessionsBysession_idAndByuser_idIdentity getuser_sessionsBysession_idAndByuser_idIdentity = new Getuser_sessionsBysession_idAndByuser_idIdentity(session_id, user_id);
                return base.FindOne(selectionFactory, new Getuser_sessionsBysession_idAndByuser_idFactory(), getuser_sessionsBysession_idAndByuser_idIdentity);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, selectionFactory);
            }
            // Reached only if the handler returns, and HandleSqlException always throws.
            return new user_sessions();
        }

        /// <summary>
        /// Inserts the specified user_sessions.
        /// </summary>
        /// <param name="user_sessions">The user_sessions.</param>
        public void Add(user_sessions user_sessions)
        {
            var insertFactory = new user_sessionsInsertFactory();

            try
            {
                base.Add(insertFactory, user_sessions);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, insertFactory);
            }           
        }

        /// <summary>
        /// Deletes user_sessions by session_id and user_id
        /// </summary>
        /// <param name="session_id">The session_id</param>
        /// <param name="user_id">The user_id</param>
        public void Remove(string session_id, Guid user_id)
        {
            IDeleteFactory<Deleteuser_sessionsIdentity> deleteFactory = new user_sessionsDeleteFactory();
            try
            {
                Deleteuser_sessionsIdentity deleteuser_sessionsIdentity = new Deleteuser_sessionsIdentity(session_id, user_id);
                base.Remove(deleteFactory, deleteuser_sessionsIdentity);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, deleteFactory);
            }
        }

        /// <summary>
        /// Deletes user_sessions by user_id
        /// </summary>
        /// <param name="user_id">The user_id</param>
        public void Remove(Guid user_id)
        {
            IDeleteFactory<Guid> deleteFactory = new user_sessionsDeleteByuser_idFactory();
            try
            {
                base.Remove(deleteFactory, user_id);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, deleteFactory);
            }
        }

        /// <summary>
        /// Deletes all user_sessions
        /// </summary>
        public void Remove()
        {
            IDeleteFactory<NullableIdentity> deleteAllFactory = new user_sessionsDeleteAllFactory();
            try
            {
                NullableIdentity nullableIdentity = new NullableIdentity();
                base.Remove(deleteAllFactory, nullableIdentity);
            }
            catch (SqlException sqlException)
            {
                HandleSqlException(sqlException, deleteAllFactory);
            }
        }

        /// <summary>
        /// Always throws. Error 50000 with state 1 or 2 gets a specific exception, and anything
        /// else gets RepositoryFailureException.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // Handle all the problems that are a result of a violation of a constraint in the database
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    // A problem has been encountered while saving the user_sessions to the database
                    case 1: // Data validation Problem
                        // Expects the message as "parameter:text". For "user_id:required", the
                        // mapper gets "user_id" and the message is "required". A message with no
                        // ':' makes the [1] index throw.
                        string[] splittedErrorMessage = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splittedErrorMessage[0]), splittedErrorMessage[1], ex);
                    case 2: // Concurrency problem
                        throw new ConcurrencyViolationException(ex.Message, ex);
                } //switch
            } //if
            throw new RepositoryFailureException(ex);
        }
    }
}
