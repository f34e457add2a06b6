/*
 * Gives the rest of the program typed read and write operations on vm_pools. Each operation pairs
 * a selection, insert, update or delete factory with the generic Repository base methods. Finders
 * create a selection factory and a row factory and call FindOne or Find, while writes call Add,
 * Save or Remove. Each operation catches SqlException and hands it, with the operation's factory,
 * to HandleSqlException, which turns it into a repository exception. Because that method always
 * throws, a database error never yields the empty fallback result.
 */
using System;
using System.Collections.Generic;
using VdcDAL.DbBroker.Generic;
using System.Data.SqlClient;

namespace VdcDAL
{
  public class vm_poolsRepository : Repository<vm_pools>
  {
    private string databaseName;
    public vm_poolsRepository(string databaseName):base(databaseName)
    {
      this.databaseName = databaseName;
    }
    #region Repository<vm_pools> Members

    public vm_pools GetVm_poolsByVm_pool_id(int vm_pool_id)
    {
      // The factory is kept in a local so the catch block can hand it to HandleSqlException as the
      // name mapper.
      ISelectionFactory<int> selectionFactory = new GetVm_poolsByVm_pool_idSelectionFactory();
     try{
          // FindOne returns a single vm_pools object for the integer pool id, unlike the Find
          // calls that return lists.
          return base.FindOne<int>(
            selectionFactory,
            new GetVm_poolsByVm_pool_idFactory(),
            vm_pool_id);
        }
        catch(SqlException ex){ 
        	HandleSqlException(ex, selectionFactory);
        }
        return new vm_pools();
    }

    public List<vm_pools> GetAllVm_poolsByUser_id(Guid user_id)
    {
      ISelectionFactory<Guid> selectionFactory = new GetAllVm_poolsByUser_idSelectionFactory();
     try{
          return base.Find<Guid>(
            selectionFactory,
            new GetAllVm_poolsByUser_idFactory(),
            user_id);
        }
        catch(SqlException ex){ 
        	HandleSqlException(ex, selectionFactory);
        }
        return new List<vm_pools>();
    }
    
    public List<vm_pools> GetAllVm_poolsByAdGroup_id(Guid ad_group_id)
    {
      ISelectionFactory<Guid> selectionFactory = new GetAllVm_poolsByAdGroup_idSelectionFactory();
     try{
          return base.Find<Guid>(
            selectionFactory,
            new GetAllVm_poolsByUser_idFactory(),
            ad_group_id);
        }
        catch(SqlException ex){ 
        	HandleSqlException(ex, selectionFactory);
        }
        return new List<vm_pools>();
    }
    
    public List<vm_pools> GetAllVm_poolsByAdGroup_names(string names)
    {

        ISelectionFactory<string> selectionFactory = new GetAllVm_poolsByAdGroup_namesSelectionFactory();
        try
        {
            return base.Find<string>(
              selectionFactory,
              new GetAllVm_poolsByUser_idFactory(),
              names);
        }
        catch (SqlException ex)
        {
            HandleSqlException(ex, selectionFactory);
        }
        return new List<vm_pools>();
    }

    public vm_pools GetVm_poolsByVmPool_name(string vm_pool_name)
    {
      ISelectionFactory<string> selectionFactory = new GetVm_poolsByVm_pool_nameSelectionFactory();
     try{
          return base.FindOne<string>(
            selectionFactory,
            new GetVm_poolsByVm_pool_nameFactory(),
            vm_pool_name);
        }
        catch(SqlException ex){ 
        	HandleSqlException(ex, selectionFactory);
        }
        return new vm_pools();
    }

    public List<vm_pools> GetAllFromVm_pool()
    {
      ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromVm_poolSelectionFactory();
     try{
          // Find needs a key argument even for the all-rows query, so an empty NullableIdentity is
          // passed.
          NullableIdentity nullableIdentity = new NullableIdentity();
          return base.Find<NullableIdentity>(
            selectionFactory,
            new GetAllFromVm_poolFactory(),
            nullableIdentity);
        }
        catch(SqlException ex){ 
        	HandleSqlException(ex, selectionFactory);
        }
        return new List<vm_pools>();
    }

    public void Add(vm_pools vm_pools)
    {
      // If the insert fails, the insert factory maps any parameter name in the database error
      // message to a property name.
      vm_poolsInsertFactory insertFactory = new vm_poolsInsertFactory();
      try{
          base.Add(insertFactory, vm_pools);
      }
      catch(SqlException ex){ 
      	HandleSqlException(ex, insertFactory);
      }
   }

    public void Save(vm_pools vm_pools)
    {
      vm_poolsUpdateFactory updateFactory = new vm_poolsUpdateFactory();
      try{
          base.Save(updateFactory, vm_pools);
      }
      catch(SqlException ex){ 
      	HandleSqlException(ex, updateFactory);
      }
    }

    /// <summary>
    /// Deletes by integer pool id alone, through vm_poolsDeleteFactory.
    /// </summary>
    public void Remove(int vm_pool_id)
    {
      IDeleteFactory<int> deleteFactory = new vm_poolsDeleteFactory();
      try{
          base.Remove<int>(deleteFactory, vm_pool_id);
      }
      catch(SqlException ex){ 
      	HandleSqlException(ex, deleteFactory);
      }
    }

    #endregion

    /// <summary>
    /// Error number 50000 is what SQL Server reports for RAISERROR with a message text, and the
    /// error state then picks the exception. State 1 expects a message of the form name:text: the
    /// name goes through the mapper and RepositoryValidationException gets the mapped property and
    /// the text. For example, "name:too long" gives the mapper "name" and the exception "too long".
    /// State 2 throws ConcurrencyViolationException. Any other number or state falls through to
    /// RepositoryFailureException, so every path throws.
    /// </summary>
    private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
    {
    	if(ex.Number == 50000){
    		String[] parsedErrorMessage;
    		switch(ex.State){
    			case 1:
    				// Only the first error in the collection is parsed, and only the parts before
    				// and after the first colon are used.
    				parsedErrorMessage = ex.Errors[0].Message.Split(':');
    				throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(parsedErrorMessage[0]), parsedErrorMessage[1], ex);
    			case 2:
    				throw new ConcurrencyViolationException(ex.Message, ex);
    		}
    	}
    	throw new RepositoryFailureException(ex);
    }

    /// <summary>
    /// Runs SQL text from the caller through DbCommandFromSqlSelectionFactory and builds each row
    /// with the same factory as GetAllFromVm_pool, so the result is read exactly as the all-pools
    /// result is.
    /// </summary>
    public List<vm_pools> GetPoolsBySql(string query)
    {
      ISelectionFactory<string> selectionFactory = new DbCommandFromSqlSelectionFactory();
     try{
          return base.Find<string>(
            selectionFactory,
            new GetAllFromVm_poolFactory(),
            query);
        }
        catch(SqlException ex){ 
          HandleSqlException(ex, selectionFactory);
        }
        return new List<vm_pools>();
    }
  }
}
