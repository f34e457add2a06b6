using System;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using VdcDAL.DbBroker.Generic;

namespace VdcDAL
{
    /// <summary>
    /// Represents the base class for vds_spm_id_map domain objects.
    /// </summary>
    internal class vds_spm_id_mapBaseFactory : IDomainObjectFactory<vds_spm_id_map>, IInsertFactory<vds_spm_id_map>, IDeleteFactory<int>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs a vds_spm_id_map domain object out of the given <see cref="IDataReader"/>.
        /// </summary>
        /// <param name="reader">The <see cref="IDataReader"/> to construct the object out of.</param>
        /// <returns>A vds_spm_id_map object.</returns>
        public vds_spm_id_map Construct(IDataReader reader)
        {
            // Maps one reader row. A NULL column leaves the property at the default set by the
            // vds_spm_id_map constructor. Every column must be present, or GetOrdinal throws.
            vds_spm_id_map vds_spm_id_map = new vds_spm_id_map();
            
            int vds_spm_id_map_ordinal = reader.GetOrdinal("storage_pool_id");
                        if (!reader.IsDBNull(vds_spm_id_map_ordinal))
            {
                vds_spm_id_map.storage_pool_id = reader.GetGuid(vds_spm_id_map_ordinal);
            }
            
            int vds_id_ordinal = reader.GetOrdinal("vds_id");
                        if (!reader.IsDBNull(vds_id_ordinal))
            {
                vds_spm_id_map.vds_id = reader.GetInt32(vds_id_ordinal);
            }
            
            int vds_spm_id_ordinal = reader.GetOrdinal("vds_spm_id");
                        if (!reader.IsDBNull(vds_spm_id_ordinal))
            {
                vds_spm_id_map.vds_spm_id = reader.GetInt32(vds_spm_id_ordinal);
            }

            return vds_spm_id_map;
        }
                
        /// <summary>
        /// Creates a <see cref="DbCommand"/> object for a stored procedure that inserts a new vds_spm_id_map object into a data source.
        /// </summary>
        /// <param name="db">The <see cref="Database"/> object used to interact with the data source.</param>
        /// <param name="vds_spm_id_map">The vds_spm_id_map object that will be inserted.</param>
        /// <returns>A <see cref="DbCommand "/> object that be used to insert the object.</returns>
        public DbCommand ConstructInsertCommand(Database db, vds_spm_id_map vds_spm_id_map)
        {
            // Always sends all three parameters. Nothing is skipped when a value is null or zero.
            DbCommand insertCommand = db.GetStoredProcCommand("dbo.Insertvds_spm_id_map");

            db.AddInParameter(insertCommand, "vds_spm_id", DbType.Int32, vds_spm_id_map.vds_spm_id);
            db.AddInParameter(insertCommand, "vds_id", DbType.Int32, vds_spm_id_map.vds_id);
            db.AddInParameter(insertCommand, "storage_pool_id", DbType.Guid, vds_spm_id_map.storage_pool_id);
            
            return insertCommand;
        }

        /// <summary>
        /// Sets the new ID of the given vds_spm_id_map object from the given database.
        /// </summary>
        /// <param name="db">The <see cref="Database"/> object that the insert command was performed on.</param>
        /// <param name="command">The executed <see cref="DbCommand"/>.</param>
        /// <param name="vds_spm_id_map">The vds_spm_id_map object that was added.</param>
        public void SetNewID(Database db, DbCommand command, vds_spm_id_map vds_spm_id_map)
        {
        }

        /// <summary>
        /// Creates a <see cref="DbCommand"/> object for a stored procedure that deletes a vds_spm_id_map object from the data source. 
        /// </summary>
        /// <param name="db">The <see cref="Database"/> object used to interact with the data source.</param>
        /// <param name="vds_id">The vds_id of the vds_spm_id_map object to be deleted.</param>
        /// <returns>A <see cref="DbCommand>"/> object that can be used to delete the object.</returns>
        public DbCommand ConstructDeleteCommand(Database db, int vds_id)
        {
            // Deletes by vds_id alone, so every mapping row that matches the procedure's filter on
            // that host is removed.
            DbCommand deleteCommand = db.GetStoredProcCommand("dbo.Deletevds_spm_id_map");

            db.AddInParameter(deleteCommand, "vds_id", DbType.Int32, vds_id);


            return deleteCommand;
        }

        /// <summary>
        /// Database names and property names are the same here. An unlisted name throws
        /// ArgumentException, which HandleSqlException lets escape in place of a validation
        /// exception.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "vds_spm_id":
                    return "vds_spm_id";
                case "vds_id":
                    return "vds_id";
                case "storage_pool_id":
                    return "storage_pool_id";
            }

            throw new ArgumentException(
                String.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);
        }
            
    }    
}
