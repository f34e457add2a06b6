using System;


using System.Data;
using System.Data.Common;

using System.Linq.Expressions;


using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Represents a selection factory for Gettags_vm_pool_mapBytag_idAndByvm_pool_id identity.
    /// </summary>
    internal class Gettags_vm_pool_mapBytag_idAndByvm_pool_idSelectionFactory : ISelectionFactory<Gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity>, IDbToBusinessEntityNameMapper
    {
        /// <summary>
        /// Constructs the select command for Gettags_vm_pool_mapBytag_idAndByvm_pool_id identity using the given database.
        /// </summary>
        /// <param name="db"> an instance of <see cref="Database" />.</param>
        /// <param name="gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity">a business object <see cref="Gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity" /> containing values to be mapped.</param>
        /// <returns>an instance of <see cref="DbCommand"/> constructed using the values contained in gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity.</returns>
        public DbCommand ConstructSelectCommand(Database db, Gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity)
        {
            // Both keys come from the identity object and are always sent together.
            DbCommand dbCommand = db.GetStoredProcCommand("dbo.Gettags_vm_pool_mapBytag_idAndByvm_pool_id");
            
            // Tag_id and Vm_pool_id are sent as Int32; the property types of the identity must
            // convert to that.
            db.AddInParameter(dbCommand, "tag_id", DbType.Int32, gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity.Tag_id);
            db.AddInParameter(dbCommand, "vm_pool_id", DbType.Int32, gettags_vm_pool_mapBytag_idAndByvm_pool_idIdentity.Vm_pool_id);
            
            return dbCommand;
        }

        /// <summary>
        /// Maps a command parameter name to a business object property name.
        /// </summary>
        /// <param name="dbParameter">a command parameter name to map.</param>
        /// <returns>a business object property name.</returns>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                // Parameter and property names are identical here, lower case, unlike the
                // identity's capitalised properties.
                case "tag_id":
                     return "tag_id";
                case "vm_pool_id":
                     return "vm_pool_id";
            }
            // Unlisted names throw ArgumentException.
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
        }
    }
}
