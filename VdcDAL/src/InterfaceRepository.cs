/*
 * Repository for Interface rows with three lookups: by vds_id, by template id and by VM id. Each
 * builds a selection factory for the stored procedure and a row factory, hands both with the key
 * to the base Find, and returns the resulting list. A SqlException goes to HandleSqlException,
 * which throws on every path, so a database error reaches callers as an exception, not as an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Common;
using System.Transactions;

namespace VdcDAL
{
    public class InterfaceRepository : Repository<VdcDAL.Interface>
    {
        string databaseName;

        public InterfaceRepository(string databaseName)
            : base(databaseName)
        {
            this.databaseName = databaseName;
        }

      	public List<Interface> Getinterface_viewByvds_id(int vds_id)
       	{	  
    		//Create a selection factory for the finder stored procedure
	    	ISelectionFactory<int> selectionFactory = new Getinterface_viewByvds_idSelectionFactory();

	    	try
	    	{
	    		return Find(selectionFactory, new Getinterface_viewByvds_idFactory(), vds_id);
	    	}
            catch (SqlException e)
            {
                HandleSqlException(e, selectionFactory);
            }
            return new List<Interface>();       
        }

        public List<Interface> Getvm_interfacesByTemplateId(Guid id)
        {
            // Create a selection factory for the finder stored procedure
            ISelectionFactory<Guid> selectionFactory = new Getvm_interfaceBytemplate_idSelectionFactory();

            try
            {
                // The template lookup reuses the row factory of the VM lookup, so both procedures
                // must return the columns that Getinterface_viewByvm_idFactory reads.
                return Find(selectionFactory, new Getinterface_viewByvm_idFactory(), id);
            }
            catch (SqlException e)
            {
                HandleSqlException(e, selectionFactory);
            }
            return new List<Interface>();
        }

       	public List<Interface> Getvm_interfacesByVmId(Guid id)
       	{	  
    		//Create a selection factory for the finder stored procedure
	    	ISelectionFactory<Guid> selectionFactory = new Getvm_interfaceByvm_idSelectionFactory();

	    	try
	    	{
	    		return Find(selectionFactory, new Getinterface_viewByvm_idFactory(), id);
	    	}
            catch (SqlException e)
            {
                HandleSqlException(e, selectionFactory);
            }
            return new List<Interface>();
        }


        /// <summary>
        /// Only error number 50000 is inspected further; state 1 becomes a validation error, state
        /// 2 a concurrency conflict, and every other number or state ends in
        /// RepositoryFailureException wrapping the original.
        /// </summary>
        private void HandleSqlException(SqlException ex, IDbToBusinessEntityNameMapper mapper)
        {
            if (ex.Number == 50000)
            {
				string[] parse = null;
                switch (ex.State)
                {
                    case 1:
                        // The first error's text is split on ':' into parameter name and message;
                        // for example, "id:bad value:x" yields the mapper's property for "id" and
                        // the message "bad value", dropping text after a second colon, while text
                        // with no colon makes parse[1] throw IndexOutOfRangeException.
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
