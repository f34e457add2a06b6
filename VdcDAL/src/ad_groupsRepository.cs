/*
 * Reads and writes ad_groups rows through the generic Repository base, pairing each public method
 * with a factory object that builds the database command for that query or change. Every method
 * follows the same pattern: it creates the factory, calls the base method inside a try block, and
 * on a SqlException passes the exception and that same factory to HandleSqlException. Because the
 * factory also acts as the name mapper, a validation error raised by the database can be reported
 * against the entity property that caused it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Define the behavior of a repository
    /// </summary>
    public  class ad_groupsRepository : Repository<ad_groups>
    {
        private string databaseName;

        /// <summary>
        /// Instantiates a new instance of the 'ad_groupsRepository'
        /// </summary>
        public ad_groupsRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

           /// <summary>
        /// Gets a collection of ad_groups by Gettime_leasedad_groups_by_vm_pool_id
        /// </summary>
         public  List<ad_groups> Gettime_leasedad_groups_by_vm_pool_id(int vmPoolId)
         {
            // Created before the try block so the catch can hand the same factory to
            // HandleSqlException as the mapper for parameter names.
            ISelectionFactory<int> selectionFactory = new Gettime_leasedad_groups_by_vm_pool_idSelectionFactory();
            try
            {
             // The pool id is the key the selection factory binds into its command; the base Find
             // receives it along with a second factory for the result.
             return this.Find(selectionFactory, new Gettime_leasedad_groups_by_vm_pool_idFactory(),vmPoolId);
            }
            catch (SqlException sqlException)
            {
                this.HandleSqlException(sqlException, selectionFactory);
             }
        
            // HandleSqlException throws on every path, so this line is never reached; it exists
            // because C# requires a value on every path out of a non-void method and cannot see
            // that the call always throws.
            return new List<ad_groups>(); 
        }
  
           /// <summary>
        /// Gets ad_groups by Getad_groupsByid
        /// </summary>
    	/// <param name="id">Id of ad_groups</param>
         public  ad_groups Getad_groupsByid(Guid id)
         {
            ISelectionFactory<Guid> selectionFactory = new Getad_groupsByidSelectionFactory();
            try
            {
             // FindOne looks up a single row by its Guid key.
             return this.FindOne(selectionFactory, new Getad_groupsByidFactory(),id);
            }
            catch (SqlException sqlException)
            {
                this.HandleSqlException(sqlException, selectionFactory);
             }
        
            // As above, this fallback only satisfies the compiler; a failed lookup ends in an
            // exception, not in this empty instance.
            return new ad_groups(); 
        }
  
           /// <summary>
        /// Gets ad_groups by Getad_groupsByName
        /// </summary>
    	/// <param name="name">Name of ad_groups</param>
         public  ad_groups Getad_groupsByName(String name)
         {
            ISelectionFactory<String> selectionFactory = new Getad_groupsByNameSelectionFactory();
            try
            {
             // The name string is bound as the key, and the result factory passed is the same one
             // Getad_groupsByid uses.
             return this.FindOne(selectionFactory, new Getad_groupsByidFactory(),name);
            }
            catch (SqlException sqlException)
            {
                this.HandleSqlException(sqlException, selectionFactory);
             }
        
            return new ad_groups(); 
        }
  
           /// <summary>
        /// Gets a collection of ad_groups by GetAllFromad_groups
        /// </summary>
         public  List<ad_groups> GetAllFromad_groups()
         {
            ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromad_groupsSelectionFactory();
            try
            {
             // Find needs a key argument of the factory's type even when the query selects every
             // row, so an empty NullableIdentity fills that slot.
             NullableIdentity nullableIdentity = new NullableIdentity();
             return this.Find(selectionFactory, new GetAllFromad_groupsFactory(),nullableIdentity);
            }
            catch (SqlException sqlException)
            {
                this.HandleSqlException(sqlException, selectionFactory);
             }
        
            return new List<ad_groups>(); 
        }
  

        /// <summary>
        /// Adds an instance of the type 'ad_groups'
        /// </summary>
    	/// <param name="ad_groups">ad_groups to insert</param>
        public void Add(ad_groups ad_groups)
        {
            ad_groupsInsertFactory insertFactory = new ad_groupsInsertFactory();
            try
            {
                this.Add(insertFactory, ad_groups);
            }
            catch (SqlException sqlException)
            {
                // Insert failures go through the same mapping, so a database-side validation error
                // on insert surfaces as a RepositoryValidationException naming the offending
                // property.
                this.HandleSqlException(sqlException, insertFactory);
            }
        }
        
        /// <summary>
        /// Removes ad_groups by its id.
        /// </summary>
        public void Remove(Guid id)
        {
            IDeleteFactory<Guid> deleteFactory = new ad_groupsDeleteFactory();
            try
            {
                this.Remove(deleteFactory, id);
            }
            catch (SqlException sqlException)
            {
                this.HandleSqlException(sqlException, deleteFactory);
            }
        }
        
        /// <summary>
        /// Saves the state of 'ad_groups'
        /// </summary>
    	/// <param name="ad_groups">ad_groups to update</param>
        public void Save(ad_groups ad_groups)
        {
            ad_groupsUpdateFactory updateFactory = new ad_groupsUpdateFactory();
            try
            {
                this.Save(updateFactory, ad_groups);
            }
            catch (SqlException sqlException)
            {
                this.HandleSqlException(sqlException, updateFactory);
            }
        }

        /// <summary>
        /// Maps errors from database script to appropriate exceptions
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            // SQL Server assigns number 50000 to errors raised with message text rather than a
            // catalogued message id; the State value then selects which kind of error it is.
            if (ex.Number == 50000)
            {
                switch (ex.State)
                {
                    case 1:
                        // State 1 carries a message of the form parameter:text, for example
                        // "name:is required"; "name" is mapped to an entity property through the
                        // factory and "is required" becomes the validation message.
                        string[] messageParams = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(messageParams[0]), messageParams[1], ex);
                    case 2:
                        // State 2 is reported as a concurrency violation carrying the raw SQL
                        // message.
                        throw new ConcurrencyViolationException(ex.Message, ex);

                }
            }

            // Any other number, or 50000 with a state other than 1 or 2, falls through to a
            // generic failure wrapping the original exception, so this method never returns
            // normally.
            throw new RepositoryFailureException(ex);
        }
    }
}
