/*
 * Wraps the disk_image_dynamic stored-procedure calls of the base Repository: each public method
 * builds a selection, insert, update or delete factory, hands it to the matching base method, and
 * sends any SqlException to HandleSqlException with that factory as the name mapper.
 * HandleSqlException throws on every path, so a failure surfaces as RepositoryValidationException,
 * ConcurrencyViolationException, RepositoryFailureException or, through the mapper,
 * ArgumentException, and never as a returned empty value.
 */
using System;
using System.Collections.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Repository class for the "disk_image_dynamic" table
    /// </summary>
    /// <example>
    /// <code>
    /// 
    ///  DiskImageDynamicRepository diskImageDynamicRepository = new DiskImageDynamicRepository(databaseName);
    ///  List<![CDATA[<DiskImageDynamic>]]> diskImageDynamics = diskImageDynamicRepository.GetAllFromdisk_image_dynamic();
    ///  foreach (DiskImageDynamic diskImageDynamic in diskImageDynamics)
    ///  {
    ///      // ... access diskImageDynamic properties ...
    ///  }
    /// </code>
    /// </example>
	public class DiskImageDynamicRepository : Repository<DiskImageDynamic> 
    {
        /// <summary>
        /// Copy of the name that is also passed to the base constructor.
        /// </summary>
        private string databaseName;
        public DiskImageDynamicRepository(string databaseName): base(databaseName)
        {
            this.databaseName = databaseName;
        }

        // wrapper for the get all method
        public List<DiskImageDynamic> GetAllFromdisk_image_dynamic()
        {
            // Created before the try so the catch can pass it to HandleSqlException as the mapper;
            // this factory's mapper throws ArgumentException for any name, so a state-1 error here
            // becomes that exception.
            ISelectionFactory<NullableIdentity> factory = new GetAllFromdisk_image_dynamicSelectionFactory();
            try
            {
                // The get-all procedure takes no arguments; the empty identity only fills Find's
                // parameter slot.
                NullableIdentity parameter = new NullableIdentity();
                return Find(factory, new GetAllFromdisk_image_dynamicFactory(), parameter);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            // HandleSqlException always throws, so this line is not reached at run time; it gives
            // the method a return value on every path as C# requires.
            return new List<DiskImageDynamic>();
        }

        // wrapper for the specific identity selection method 'getdisk_image_dynamicByimage_id'
        public DiskImageDynamic Getdisk_image_dynamicByimage_id(Guid image_id)
        {
            ISelectionFactory<Guid> factory = new Getdisk_image_dynamicByimage_idSelectionFactory();
            try
            {
                // Passes the Guid to the selection factory and the row factory to the base
                // FindOne.
                return FindOne(factory, new Getdisk_image_dynamicByimage_idFactory(), image_id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
            return new DiskImageDynamic();
        }

        // wrapper for the add method
        public void Add(DiskImageDynamic diskImageDynamic)
        {
            DiskImageDynamicInsertFactory factory = new DiskImageDynamicInsertFactory();
            try
            {
                Add(factory, diskImageDynamic);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        // wrapper for the remove method
        public void Remove(Guid image_group_id)
        {
            IDeleteFactory<Guid> factory = new DiskImageDynamicDeleteFactory();
            try
            {
                Remove(factory, image_group_id);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        // wrapper for the save method
        public void Save(DiskImageDynamic diskImageDynamic)
        {
            DiskImageDynamicUpdateFactory factory = new DiskImageDynamicUpdateFactory();
            try
            {
                Save(factory, diskImageDynamic);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                HandleSqlException(ex, factory);
            }
        }

        #region Private Methods

        /// <summary>
        /// Turns a SqlException into a repository exception and never returns normally.
        /// </summary>
        private void HandleSqlException(System.Data.SqlClient.SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // Only error number 50000 with state 1 or 2 gets a specific exception; any other
            // number or state falls through to RepositoryFailureException.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // State 1 expects a message of the form name:text; for "image_id:bad
                        // value" the mapper gets "image_id" and the text is "bad value". Pieces
                        // after a second colon are dropped, and a message with no colon makes
                        // index 1 throw IndexOutOfRangeException.
                        string[] splitErrorMessage1 = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(splitErrorMessage1[0]), splitErrorMessage1[1], ex);
                        case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);
        }

        #endregion
    }
} 
