namespace VdcDAL
{
    #region Imports
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    #endregion

    /// <summary>
    /// A repository managing <see cref="VdsDynamic"/> grouped actions.
    /// </summary>
    public class VdsDynamicRepository : Repository<VdsDynamic>
    {
        #region Members
        /// <summary>
        /// The related database name, this repository address. 
        /// </summary>
        private string databaseName;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the VdsDynamicRepository class.
        /// </summary>
        /// <param name="databaseName">The name of the database to connect to, related to this repository.</param>
        public VdsDynamicRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Retrieves all <see cref="VdsDynamic"/>.
        /// </summary>
        /// <returns>A list of VdsDynamic</returns>
        public List<VdsDynamic> GetAllFromVdsDynamic()
        {
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromVdsDynamicSelectionFactory();
            try
            {
                NullableIdentity noIdentity = new NullableIdentity();
                // NullableIdentity carries no key because the procedure returns every row.
                return this.Find<NullableIdentity>(selectionFactory, new GetAllFromVdsDynamicFactory(), noIdentity);
            }
            catch (SqlException ex)
            {
                // HandleSqlException always throws, so the return after the catch is reached only
                // if that changes.
                HandleSqlException(ex, selectionFactory);
            }

            return new List<VdsDynamic>();
        }

        /// <summary>
        /// Retrieves a <see cref="VdsDynamic"/> by the VdsDynamic identifier.
        /// </summary>
        /// <param name="vds_id">VdsDynamic identifier</param>
        /// <returns>The result VdsDynamic</returns>
        public VdsDynamic GetVdsDynamicByVdsId(
            int vds_id)
        {
            ISelectionFactory<int> selectionFactory = new GetVdsDynamicByVdsIdSelectionFactory();
            try
            {
                // FindOne result is returned as is; the fallback below applies only if the handler
                // stops throwing.
                return this.FindOne<int>(selectionFactory, new GetVdsDynamicByVdsIdFactory(), vds_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, selectionFactory);
            }

            return new VdsDynamic();
        }

        /// <summary>
         /// Adding into database the specified vdsDynamic.
        /// </summary>
        /// <param name="vdsDynamic">The vdsDynamic to add</param>
        /// No validations are done.
        public void Add(VdsDynamic vdsDynamic)
        {
            VdsDynamicInsertFactory insertFactory = new VdsDynamicInsertFactory();
            try
            {
                this.Add(insertFactory, vdsDynamic);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, insertFactory);
            }
        }

        /// <summary>
        /// Deleting from database the specified vds_id VdsDynamic.
        /// </summary>
        /// <param name="vds_id">VdsDynamic identifier</param>
        /// No validations are done.
        public void Remove(int vds_id)
        {
            IDeleteFactory<int> deleteFactory = new VdsDynamicDeleteFactory();
            try
            {
                this.Remove<int>(deleteFactory, vds_id);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, deleteFactory);
            }
        }

        /// <summary>
        /// Updating into database the specified vdsDynamic.
        /// </summary>
        /// <param name="vdsDynamic">The VdsDynamic to update</param>
        public void Save(VdsDynamic vdsDynamic)
        {
            VdsDynamicUpdateFactory updateFactory = new VdsDynamicUpdateFactory();
            try
            {
                this.Save(updateFactory, vdsDynamic);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, updateFactory);
            }
        }
        #endregion
        
        #region Private Methods
        /// <summary>
        /// Translates SqlExceptions accoding to a bound mapper.
        /// </summary>
        /// <param name="ex">The inner SqlException to be translated</param>
        /// <param name="mapper">A mapper to help translation</param>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // Only the framework's custom error number is translated by state; every other SQL
            // error becomes RepositoryFailureException.
            if (ex.Number == (int)SQLServer.ErrorCodes.SqlUserRaisedError)
            {
                switch (ex.State)
                {
                    case (byte)SQLServer.ErrorCodes.ValidationError:
                        // The message is expected as "parameter:text"; a message without a colon
                        // makes index 1 throw IndexOutOfRangeException.
                        string[] exceptionMessageParts = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(exceptionMessageParts[0]), exceptionMessageParts[1], ex);
                    case (byte)SQLServer.ErrorCodes.ConcurrencyViolationError:
                        // A concurrency state keeps the SQL message and wraps the original
                        // exception.
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }

            throw new RepositoryFailureException(ex);
        }
        #endregion
    }
}
