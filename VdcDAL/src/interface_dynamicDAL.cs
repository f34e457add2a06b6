/*
 * Reads and writes network interface rows for VMs and hosts through stored procedures.
 * interface_dynamicRepository picks an insert, update, delete or selection factory for each
 * operation and hands it to the base Repository methods. Any SqlException goes to
 * HandleSqlException, with that same factory acting as the name mapper.
 * interface_dynamicVmUpdateFactory builds the Updatevm_interface call used by both UpdateVm and
 * SaveVm, and adds only the properties that are set. Errors raised with number 50000 become
 * validation or concurrency exceptions, and all others are wrapped as repository failures.
 */
using System;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Globalization;

namespace VdcDAL
{
	#region interface_dynamicVmUpdateFactory
	internal class interface_dynamicVmUpdateFactory : IUpdateFactory<interface_dynamic>, 
		IDbToBusinessEntityNameMapper
	{
		/// <summary>
		/// The id is added on every call; every other property is added only when set, so a null
		/// property sends no parameter for that column at all rather than a DB null.
		/// </summary>
		public DbCommand ConstructUpdateCommand(Database db, interface_dynamic interface_dynamic)
		{
	    	DbCommand command = db.GetStoredProcCommand("dbo.Updatevm_interface");
	
	    	db.AddInParameter(command, "id", System.Data.DbType.Guid, interface_dynamic.id);
		if (interface_dynamic.mac_addr != null)
		{
			db.AddInParameter(command, "mac_addr", System.Data.DbType.String, interface_dynamic.mac_addr);
		}
		if (interface_dynamic.name != null)
		{
			db.AddInParameter(command, "name", System.Data.DbType.String, interface_dynamic.name);
		}
		if (interface_dynamic.network_name != null)
		{
			db.AddInParameter(command, "network_name", System.Data.DbType.String, interface_dynamic.network_name);
		}
		if (interface_dynamic.speed != null)
		{
			db.AddInParameter(command, "speed", System.Data.DbType.Int32, interface_dynamic.speed);
		}
		if (interface_dynamic.vm_guid != null)
		{
			db.AddInParameter(command, "vm_guid", System.Data.DbType.Guid, interface_dynamic.vm_guid);
		}
		if (interface_dynamic.vmt_guid.HasValue)
		{
			// vmt_guid is passed as the nullable itself, while type below passes type.Value; both
			// are reached only when a value is present.
			db.AddInParameter(command, "vmt_guid", System.Data.DbType.Guid, interface_dynamic.vmt_guid);
		}
		if (interface_dynamic.type != null)
		{
			db.AddInParameter(command, "type", System.Data.DbType.Int32, interface_dynamic.type.Value);
		}

	    	return command;        	
		}
        
		/// <summary>
		/// Also covers host interface names such as addr, bond_name, gateway, subnet and vlan_id,
		/// which this update command never adds; an unlisted name throws ArgumentException.
		/// </summary>
		public string MapDbParameterToBusinessEntityProperty(string dbParameter)
		{
			switch (dbParameter)
		{
			case "addr":
			return "addr";
		case "bond_name":
			return "bond_name";
		case "bond_type":
			return "bond_type";
		case "gateway":
			return "gateway";
		case "id":
			return "id";
		case "is_bond":
			return "is_bond";
		case "mac_addr":
			return "mac_addr";
		case "name":
			return "name";
		case "network_name":
			return "network_name";
		case "speed":
			return "speed";
		case "subnet":
			return "subnet";
		case "type":
			return "type";
		case "vds_id":
			return "vds_id";
		case "vlan_id":
			return "vlan_id";
		case "vm_guid":
			return "vm_guid";
		case "vmt_guid":
			return "vmt_guid";
			default:
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                GenericResources.InvalidParameterName),
                dbParameter);
			}

		}
	}
	
	#endregion
	#region interface_dynamicRepository
	/// <summary>
    /// Provides methods for manipulating the interface_dynamic entity.
    /// </summary>
	public class interface_dynamicRepository : Repository<interface_dynamic>
	{
		/// <summary>
		/// Kept from the constructor; the base class receives the same name.
		/// </summary>
		private string databaseName;
	
		/// <summary>
        /// Constructs a new instance of the interface_dynamicRepository class 
        /// using the database represented by the provided database name.
        /// Calls the base class for this repository specifying the database name.
        /// </summary>
        /// <param name="databaseName">The name of the database to use.</param>
		public interface_dynamicRepository(string databaseName) : base(databaseName)
		{
			this.databaseName = databaseName;
		}

			
	/// <summary>
	/// Deletes a host interface row by id through vds_interfaceDeleteFactory; a SqlException is
	/// translated by HandleSqlException, with that factory as the mapper.
	/// </summary>
	public void RemoveVdsInterfaceById(System.Guid id)
	{
		IDeleteFactory<System.Guid> deleteFactory = new vds_interfaceDeleteFactory();
    	try
    	{
        	Remove<System.Guid>(deleteFactory, id);
    	}
    	catch (System.Data.SqlClient.SqlException ex)
    	{
        	HandleSqlException(ex, deleteFactory);            
    	}
	}
	/// <summary>
	/// Same as RemoveVdsInterfaceById, but uses vm_interfaceDeleteFactory for the VM interface row.
	/// </summary>
	public void RemoveVmInterfaceById(System.Guid id)
	{
		IDeleteFactory<System.Guid> deleteFactory = new vm_interfaceDeleteFactory();
    	try
    	{
        	Remove<System.Guid>(deleteFactory, id);
    	}
    	catch (System.Data.SqlClient.SqlException ex)
    	{
        	HandleSqlException(ex, deleteFactory);            
    	}
	}
		
	/// <summary>
	/// Gets a interface_dynamic using the specified id.
	/// </summary>
	/// <param name="id">The id.</param>
	/// <returns>A interface_dynamic.</returns>
	public interface_dynamic Getvm_interfaceByid(System.Guid id)
	{
		ISelectionFactory<System.Guid> selectionFactory = new Getvm_interfaceByidSelectionFactory();

        try
        {
            // FindOne receives the selection factory for the command and
            // Getvm_interfaceByidFactory for building the result.
            return FindOne<System.Guid>(selectionFactory, new Getvm_interfaceByidFactory(), id);
        }
        catch (System.Data.SqlClient.SqlException ex)
        {
            HandleSqlException(ex, selectionFactory);            
        }
        // HandleSqlException throws on every path, so this line never runs; it exists because the
        // method must end in a return.
        return new interface_dynamic();
	}

	/// <summary>
	/// Host and VM interfaces use separate insert factories; AddVds and AddVm differ only in which
	/// one they hand to Add.
	/// </summary>
	public void AddVds(interface_dynamic interface_dynamic)
	{
		interface_dynamicVdsInsertFactory insertFactory = new interface_dynamicVdsInsertFactory();
        try
        {
            Add(insertFactory, interface_dynamic);
        }
        catch (System.Data.SqlClient.SqlException ex)
        {
            HandleSqlException(ex, insertFactory);
        }
	}
	
	/// <summary>
	/// Updates a host interface row through interface_dynamicVdsUpdateFactory.
	/// </summary>
	public void SaveVds(interface_dynamic interface_dynamic)
	{
		interface_dynamicVdsUpdateFactory updateFactory = new interface_dynamicVdsUpdateFactory();
        try
        {
            Save(updateFactory, interface_dynamic);
        }
        catch (System.Data.SqlClient.SqlException ex)
        {
            HandleSqlException(ex, updateFactory);
        }
	}

	
	public void AddVm(interface_dynamic interface_dynamic)
	{
		interface_dynamicVmInsertFactory insertFactory = new interface_dynamicVmInsertFactory();
        try
        {
            Add(insertFactory, interface_dynamic);
        }
        catch (System.Data.SqlClient.SqlException ex)
        {
            HandleSqlException(ex, insertFactory);
        }
	}
	
		
	/// <summary>
	/// Runs the VM update factory through Save, so the existing row is updated through
	/// Updatevm_interface, as SaveVm does.
	/// </summary>
	public void UpdateVm(interface_dynamic interface_dynamic)
	{
		interface_dynamicVmUpdateFactory updateFactory = new interface_dynamicVmUpdateFactory();
        try
        {
            Save(updateFactory, interface_dynamic);
        }
        catch (System.Data.SqlClient.SqlException ex)
        {
            HandleSqlException(ex, updateFactory);
        }
	}
	
	public void SaveVm(interface_dynamic interface_dynamic)
	{
		interface_dynamicVmUpdateFactory updateFactory = new interface_dynamicVmUpdateFactory();
        try
        {
            Save(updateFactory, interface_dynamic);
        }
        catch (System.Data.SqlClient.SqlException ex)
        {
            HandleSqlException(ex, updateFactory);
        }
	}
	
		
		
	
		/// <summary>
		/// Always throws. Number 50000 marks an error the procedure raised itself, and its state
		/// picks the exception. State 1 expects a message like name:must not be empty, which gives
		/// RepositoryValidationException for property name with the text must not be empty. State 2
		/// gives ConcurrencyViolationException. Any other state, or any other number, gives
		/// RepositoryFailureException.
		/// </summary>
		private void HandleSqlException(System.Data.SqlClient.SqlException ex, IDbToBusinessEntityNameMapper mapper)
		{
			if (ex.Number == 50000) // user defined error state number
			{
				switch (ex.State)
	        	{
	            	case 1: // validation error
	            	{
	            		// Only the first error is read. The part before the first colon goes
	            		// through the mapper, so an unknown name makes the mapper throw
	            		// ArgumentException instead of the validation exception.
	            		string[] msg = ex.Errors[0].Message.Split(':');
	                	throw new RepositoryValidationException(mapper.MapDbParameterToBusinessEntityProperty(msg[0]), msg[1], ex);
	            	}
	            	case 2: // concurrency violation
	                {
	                	throw new ConcurrencyViolationException(ex.Message, ex);
	            	}
	            	default:
	                	throw new RepositoryFailureException(ex);
	        	}
	    	}
	    	// if not a user thrown exception then wrap and rethrow all
	        throw new RepositoryFailureException(ex);
		}
	}
#endregion
}
