/*
 * Reads and writes time_lease_vm_pool_map rows through the inherited Repository operations,
 * pairing each call with a factory object that builds the database command and, on failure,
 * translates parameter names. Composite keys of a Guid id and an int vm_pool_id are packed into
 * identity objects before being passed on, since each Find, FindOne and Remove call takes a single
 * key argument. Every public method catches SqlException and hands it with its factory to
 * HandleSqlException, which turns it into a validation, concurrency or general repository
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    public class time_lease_vm_pool_mapRepository : Repository<time_lease_vm_pool_map>
    {
        private string databaseName;

        /// <summary>
        /// The database name is handed to the base Repository constructor and also kept in
        /// databaseName.
        /// </summary>
        public time_lease_vm_pool_mapRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }


        /// <summary>
        /// Retrieves a List of time_lease_vm_pool_map objects, based on the search criteria: SP_GET_ALL
        /// </summary>
        public List<time_lease_vm_pool_map> GetAllFromtime_lease_vm_pool_map()
        {
            // Declared outside the try so that the catch block can pass the same factory to
            // HandleSqlException as its name mapper.
            ISelectionFactory<NullableIdentity> dalSelectionFactory = new GetAllFromtime_lease_vm_pool_mapSelectionFactory();

            try
            {
                // Find needs a key argument even for an unfiltered read, so an empty
                // NullableIdentity is passed.
                NullableIdentity nullIdentity = new NullableIdentity();
                return Find(dalSelectionFactory, new GetAllFromtime_lease_vm_pool_mapFactory(), nullIdentity);
            }
            catch (SqlException ex)
            {
                // HandleSqlException throws on every path, so a SqlException always leaves this
                // method as one of the repository exceptions.
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<time_lease_vm_pool_map>();
        }

        /// <summary>
        /// id
        /// Get a time_lease_vm_pool_map by primary key: SP_GET_BY_IDENTITY
        /// </summary>
        public List<time_lease_vm_pool_map> Gettime_lease_vm_pool_mapByid(Guid id, int vm_pool_id)
        {
			ISelectionFactory<Gettime_lease_vm_pool_mapByidIdentity> dalSelectionFactory = new Gettime_lease_vm_pool_mapByidSelectionFactory();

            try
            {
				// Both arguments are wrapped into one identity object because Find takes a single
				// key. The result is a list, so this lookup can return several rows.
				Gettime_lease_vm_pool_mapByidIdentity gettime_lease_vm_pool_mapByidIdentity = new Gettime_lease_vm_pool_mapByidIdentity(id, vm_pool_id);
                return Find(dalSelectionFactory, new Gettime_lease_vm_pool_mapByidFactory(), gettime_lease_vm_pool_mapByidIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<time_lease_vm_pool_map>();
        }

        /// <summary>
        /// vm_pool_id
        /// Get a time_lease_vm_pool_map by primary key: SP_GET_BY_VM_POOL_ID
        /// </summary>
        public List<time_lease_vm_pool_map> Gettime_lease_vm_pool_mapByvm_pool_id(Guid id, int vm_pool_id)
        {
			ISelectionFactory<Gettime_lease_vm_pool_mapByvm_pool_idIdentity> dalSelectionFactory = new Gettime_lease_vm_pool_mapByvm_pool_idSelectionFactory();

            try
            {
				// Despite the method name, both id and vm_pool_id are packed into the identity
				// here as well, so callers must supply both.
				Gettime_lease_vm_pool_mapByvm_pool_idIdentity gettime_lease_vm_pool_mapByvm_pool_idIdentity = new Gettime_lease_vm_pool_mapByvm_pool_idIdentity(id, vm_pool_id);
                return Find(dalSelectionFactory, new Gettime_lease_vm_pool_mapByvm_pool_idFactory(), gettime_lease_vm_pool_mapByvm_pool_idIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<time_lease_vm_pool_map>();
        }

        /// <summary>
        /// id and vm_pool_id
        /// Get a time_lease_vm_pool_map by primary key: SP_GET_BY_IDENTITY
        /// </summary>
        public time_lease_vm_pool_map Gettime_lease_vm_pool_mapByidAndByvm_pool_id(Guid id, int vm_pool_id)
        {
			ISelectionFactory<Gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity> dalSelectionFactory = new Gettime_lease_vm_pool_mapByidAndByvm_pool_idSelectionFactory();

            try
            {
				Gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity = new Gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity(id, vm_pool_id);
                // FindOne is used rather than Find, so the id and vm_pool_id pair selects a single
                // entity instead of a list.
                return FindOne(dalSelectionFactory, new Gettime_lease_vm_pool_mapByidAndByvm_pool_idFactory(), gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new time_lease_vm_pool_map();
        }

        /// <summary>
        /// Differs from GetAllFromtime_lease_vm_pool_map only in its selection and row factories.
        /// It takes no filter and passes an empty NullableIdentity.
        /// </summary>
        public List<time_lease_vm_pool_map> GetAllGroupsFromtime_lease_vm_pool_map()
        {
            ISelectionFactory<NullableIdentity> dalSelectionFactory = new GetAllGroupsFromtime_lease_vm_pool_mapSelectionFactory();

            try
            {
                NullableIdentity nullIdentity = new NullableIdentity();
                return Find(dalSelectionFactory, new GetAllGroupsFromtime_lease_vm_pool_mapFactory(), nullIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<time_lease_vm_pool_map>();
        }

        /// <summary>
        /// Same shape as GetAllGroupsFromtime_lease_vm_pool_map, with its own factory pair.
        /// </summary>
        public List<time_lease_vm_pool_map> GetAllUsersFromtime_lease_vm_pool_map()
        {
            ISelectionFactory<NullableIdentity> dalSelectionFactory = new GetAllUsersFromtime_lease_vm_pool_mapSelectionFactory();

            try
            {
                NullableIdentity nullIdentity = new NullableIdentity();
                return Find(dalSelectionFactory, new GetAllUsersFromtime_lease_vm_pool_mapFactory(), nullIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalSelectionFactory);
            }
            return new List<time_lease_vm_pool_map>();
        }
        /// <summary>
        /// Inserts a new time_lease_vm_pool_map and persists it in the database.
        /// </summary>
        public void Add(time_lease_vm_pool_map time_lease_vm_pool_map)
        {
            // The insert factory also serves as the mapper in the catch, so a state 1 error from
            // the insert is reported under its parameter names.
            time_lease_vm_pool_mapInsertFactory dalInsertFactory = new time_lease_vm_pool_mapInsertFactory();

            try
            {
                Add(dalInsertFactory, time_lease_vm_pool_map);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalInsertFactory);
            }
        }

        /// <summary>
        /// Removes the time_lease_vm_pool_map from the database
        /// </summary>
        public void Remove(Guid id, int vm_pool_id)
        {
            IDeleteFactory<Deletetime_lease_vm_pool_mapIdentity> factory = new time_lease_vm_pool_mapDeleteFactory();

            try
            {
				// The two-part key is wrapped in the delete identity that the generic Remove<T>
				// call below expects.
				Deletetime_lease_vm_pool_mapIdentity deletetime_lease_vm_pool_mapIdentity = new Deletetime_lease_vm_pool_mapIdentity(id, vm_pool_id);

				Remove<Deletetime_lease_vm_pool_mapIdentity>(factory, deletetime_lease_vm_pool_mapIdentity);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        /// <summary>
        /// Updates a time_lease_vm_pool_map entity on the database
        /// </summary>
        public void Save(time_lease_vm_pool_map time_lease_vm_pool_map)
        {
			// As with Add, the update factory both builds the command and serves as the name
			// mapper if Save fails.
			time_lease_vm_pool_mapUpdateFactory dalUpdateFactory = new time_lease_vm_pool_mapUpdateFactory();

            try
            {
                Save(dalUpdateFactory, time_lease_vm_pool_map);
            }
            catch (SqlException ex)
            {
                HandleSqlException(ex, dalUpdateFactory);
            }
        }

        /// <summary>
        /// handle exception firedby hosts actions. known exceptions thrown by sp would be converted to a relevant exception
        /// know exceptions (fired as state at time of sp execution)
        ///     1: store procedure exit whith reason error. 
        ///     2: store procedure reported a concurrency violation and was not able to change (insert, update, delete)
        ///     </summary>
        /// <param name="ex">Exception to handle</param>
        /// <param name="mapper">A mapper for the repository (to map DB parameters to BE properties)</param>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // 50000 is the error number SQL Server gives to RAISERROR calls that supply message
            // text instead of a message id. Any other number goes straight to
            // RepositoryFailureException.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // State 1 messages must read "parameter:text". For "vm_pool_id:bad value",
                        // element 0 is vm_pool_id and element 1 is "bad value". With "a:b:c", only
                        // "b" is kept. A message without a colon gives a one-element array, so
                        // reading element 1 throws IndexOutOfRangeException.
                        string[] splittedMessage = ex.Errors[0].Message.Split(':');
                        // The mapper is called while the exception is being built. If it rejects
                        // the parameter name, its ArgumentException propagates in place of
                        // RepositoryValidationException.
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splittedMessage[0]), splittedMessage[1], ex);

                    case 2:
                        // State 2 passes the full error message on unchanged.
                        throw new ConcurrencyViolationException(ex.Message, ex);

                    default:

                        break;
                }
            }

            // Reached for states other than 1 and 2 under number 50000, and for every other error
            // number. The original SqlException is wrapped.
            throw new RepositoryFailureException(ex);
        }

    }        
}
