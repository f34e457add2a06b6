/*
 * Provides three pieces for vm_pool_map data. The first is a row reader that builds a vm_pool_map
 * from the reader's current row. The second is a selection factory that builds the
 * dbo.GetVm_pool_mapByvm_guid command and maps its one parameter name for error messages. The
 * third is an identity class that bundles a Guid and an int pool id into a single object.
 */
using System;
using VdcDAL.DbBroker;
using VdcDAL.DbBroker.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;

namespace VdcDAL
{
    #region GetVm_pool_mapByvm_pool_idFactory
    internal class GetVm_pool_mapByvm_pool_idFactory : IDomainObjectFactory<vm_pool_map>
    {
        #region Constructor
        public GetVm_pool_mapByvm_pool_idFactory()
        {
        }
        #endregion
        #region Instance Members
        public vm_pool_map Construct(IDataReader reader)
        {
            vm_pool_map vm_pool_map = new vm_pool_map();
            int columnIndex;
            // vm_guid is read as a Guid and vm_pool_id as an Int32. A NULL in either column leaves
            // that field untouched.
            columnIndex = reader.GetOrdinal("vm_guid");
            if (!reader.IsDBNull(columnIndex))
            {
                vm_pool_map.vm_guid = reader.GetGuid(columnIndex);
            }
            columnIndex = reader.GetOrdinal("vm_pool_id");
            if (!reader.IsDBNull(columnIndex))
            {
                if (!reader.IsDBNull(columnIndex))
                {
                    vm_pool_map.vm_pool_id = reader.GetInt32(columnIndex);
                }
            }
            return vm_pool_map;
        }
        #endregion
    }
    #endregion

    #region GetVm_pool_mapByvm_guidSelectionFactory
    internal class GetVm_pool_mapByvm_guidSelectionFactory
        : ISelectionFactory<System.Guid>, IDbToBusinessEntityNameMapper
    {
        #region Constructor
        public GetVm_pool_mapByvm_guidSelectionFactory()
        {
        }
        #endregion
        #region Instance Methods
        /// <summary>
        /// Adds vm_guid as a Guid parameter of the same name and returns the command unexecuted for
        /// the caller to run.
        /// </summary>
        public DbCommand ConstructSelectCommand(Database db,
                                                System.Guid vm_guid)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.GetVm_pool_mapByvm_guid");
            db.AddInParameter(command, "vm_guid", DbType.Guid, vm_guid);

            return command;
        }
        /// <summary>
        /// This method provides to functionality mapping between stored procedure parameters
        /// to business logic object's property names. Note that the HandleSqlException method
        /// uses them to bring a friendlier message to user interface.
        /// </summary>
        /// <param name="dbParameter">An internal property name provided by stored procedure
        /// parameter.</param>
        /// <returns>A business logic entity property name</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {

            // vm_guid is the command's only parameter, so any other name reaching the mapper falls
            // to the default and throws ArgumentException, with that name as the parameter name.
            switch (dbParameter)
            {


                case "vm_guid":
                    return "vm_guid";
                default:
                    throw new ArgumentException(
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                      GenericResources.InvalidParameterName),
                                      dbParameter);
            }
        }
        #endregion
    }
    #endregion

    #region Gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity
    /// <summary>
    /// Bundles a Guid id and an int vm_pool_id into one object, so both can travel through a single
    /// generic identity argument.
    /// </summary>
    internal class Gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity
    {
        #region Instance Variables
        private System.Guid idField;
        private int vm_pool_idField;
        #endregion
        #region Constructor
        /// <summary>
        /// The constructor sets both fields, so an instance never has only one of them filled. The
        /// setters still allow either value to change later.
        /// </summary>
        public Gettime_lease_vm_pool_mapByidAndByvm_pool_idIdentity(System.Guid id,
                                         int vm_pool_id)
        {
            this.idField = id;
            this.vm_pool_idField = vm_pool_id;
        }
        #endregion
        #region Instance Members
        /// <summary>
        /// A plain get and set over idField with no checks, so Guid.Empty is accepted.
        /// </summary>
        public System.Guid Id
        {
            get
            {
                return idField;
            }
            set
            {
                idField = value;
            }
        }
        /// <summary>
        /// A plain get and set over vm_pool_idField; zero and negative numbers are accepted.
        /// </summary>
        public int Vm_pool_id
        {
            get
            {
                return vm_pool_idField;
            }
            set
            {
                vm_pool_idField = value;
            }
        }
        #endregion
    }
    #endregion

}
