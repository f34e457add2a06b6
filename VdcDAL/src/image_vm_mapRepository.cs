/*
 * Repository for image_vm_map rows keyed by an image id and a VM id. Reads go through the base
 * Find, returning a list, or FindOne, returning one entity; writes go through the base Add, Remove
 * and Save, each with its own insert, delete or update factory. Every method catches only
 * SqlException and passes it, with the factory that ran, to HandleSqlException, which converts it
 * to a repository exception and always throws.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Common;
using System.Transactions;

namespace VdcDAL
{
    public class image_vm_mapRepository : Repository<VdcDAL.image_vm_map>
    {
        string databaseName;

        public image_vm_mapRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

      	public List<image_vm_map> GetAllFromimage_vm_map()
       	{	  
    		//Create a selection factory for the finder stored procedure
	    	ISelectionFactory<NullableIdentity> selectionFactory = new GetAllFromimage_vm_mapSelectionFactory();
	    	
	    	try
	    	{
	    		// The finder takes a key even when listing everything, so a fresh NullableIdentity
	    		// fills that slot.
	    		NullableIdentity id = new NullableIdentity();
	    		return Find(selectionFactory, new GetAllFromimage_vm_mapFactory(), id);
	    	}
            catch (SqlException e)
            {
                HandleSqlException(e, selectionFactory);
            }
            return new List<image_vm_map>();       
        }

      	public image_vm_map Getimage_vm_mapByimage_idAndByvm_id(System.Guid image_id, System.Guid vm_id)
       	{	  
    		//Create a selection factory for the finder stored procedure
	    	ISelectionFactory<Getimage_vm_mapByimage_idAndByvm_idIdentity> selectionFactory = new Getimage_vm_mapByimage_idAndByvm_idSelectionFactory();
	    	
	    	try
	    	{
	    		// Both Guids travel together in one identity object because the selection factory
	    		// takes a single key argument.
	    		Getimage_vm_mapByimage_idAndByvm_idIdentity id = new Getimage_vm_mapByimage_idAndByvm_idIdentity(image_id, vm_id);
	    		return FindOne(selectionFactory, new Getimage_vm_mapByimage_idAndByvm_idFactory(), id);
	    	}
            catch (SqlException e)
            {
                HandleSqlException(e, selectionFactory);
            }
            return new VdcDAL.image_vm_map();       
        }

      	public image_vm_map Getimage_vm_mapByimage_id(System.Guid image_id)
       	{	  
    		//Create a selection factory for the finder stored procedure
	    	ISelectionFactory<System.Guid> selectionFactory = new Getimage_vm_mapByimage_idSelectionFactory();
	    	
	    	try
	    	{
	    		return FindOne(selectionFactory, new Getimage_vm_mapByimage_idFactory(), image_id);
	    	}
            catch (SqlException e)
            {
                HandleSqlException(e, selectionFactory);
            }
            return new VdcDAL.image_vm_map();       
        }

      	public List<image_vm_map> Getimage_vm_mapByvm_id(System.Guid vm_id)
       	{	  
    		//Create a selection factory for the finder stored procedure
	    	ISelectionFactory<System.Guid> selectionFactory = new Getimage_vm_mapByvm_idSelectionFactory();
	    	
	    	try
	    	{
	    		return Find(selectionFactory, new Getimage_vm_mapByvm_idFactory(), vm_id);
	    	}
            catch (SqlException e)
            {
                HandleSqlException(e, selectionFactory);
            }
            return new List<image_vm_map>();       
        }

       public void Add(image_vm_map image_vm_map)
       {
            image_vm_mapInsertFactory factory = new image_vm_mapInsertFactory();

            try
            {
                // This two-argument call resolves to the base Repository overload, not back to
                // this method, so it does not recurse; the same holds for Remove and Save below.
                this.Add(factory, image_vm_map);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }

       public void Remove(System.Guid image_id, System.Guid vm_id)
       {
            image_vm_mapDeleteFactory factory = new image_vm_mapDeleteFactory();

            try
            {
                // The delete is keyed by the image and VM pair, wrapped in
                // Deleteimage_vm_mapIdentity for the delete factory.
                Deleteimage_vm_mapIdentity id = new Deleteimage_vm_mapIdentity(image_id, vm_id);
                this.Remove(factory, id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }

       public void Save(image_vm_map image_vm_map)
       {
           image_vm_mapUpdateFactory factory = new image_vm_mapUpdateFactory();
            try
            {
                this.Save(factory, image_vm_map);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, factory);
            }
        }


        /// <summary>
        /// The factory passed in is both the command builder that failed and the name mapper, so a
        /// state 1 error names a parameter of the operation that actually ran. For example, error
        /// 50000 with state 2 gives ConcurrencyViolationException carrying the full message, while
        /// any number other than 50000 gives RepositoryFailureException wrapping the original.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
				string[] parse = null;
                switch (ex.State)
                {
                    case 1:
                        parse = ex.Errors[0].Message.Split(':');
                        throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(parse[0]), parse[1], ex);
                        
					case 2:
                        throw new ConcurrencyViolationException(ex.Message, ex);
                }
            }
            throw new RepositoryFailureException(ex);

        }
    }
}
