/*
 * Builds the delete command that passes an image id and a VM id, both GUIDs, to one stored
 * procedure. When the database reports a validation error, it maps those two parameter names back
 * to entity properties.
 */
namespace VdcDAL
{
    using System;
    using System.Globalization;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;

    using Microsoft.Practices.EnterpriseLibrary.Data;

    using VdcDAL.DbBroker.Generic;

    internal class image_vm_mapDeleteFactory : IDeleteFactory<Deleteimage_vm_mapIdentity>, IDbToBusinessEntityNameMapper
    {
#region Factory implementation
        #region IDbToBusinessEntityNameMapper Members

        public System.Data.Common.DbCommand ConstructDeleteCommand(Database db, Deleteimage_vm_mapIdentity deleteimage_vm_mapIdentity)
        {
            DbCommand command = db.GetStoredProcCommand("dbo.Deleteimage_vm_map");
            db.AddInParameter(command, "image_id", DbType.Guid, deleteimage_vm_mapIdentity.Image_id);
            db.AddInParameter(command, "vm_id", DbType.Guid, deleteimage_vm_mapIdentity.Vm_id);
            return command;
        }

        /// <summary>
        /// Only image_id and vm_id are recognized, and each maps to the same name. Anything else,
        /// null included, leaves the switch and throws ArgumentException carrying that name.
        /// </summary>
        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            switch (dbParameter)
            {
                case "image_id": return "image_id";
                case "vm_id": return "vm_id";
            }
            throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, GenericResources.InvalidParameterName), dbParameter);;
        }

        #endregion
#endregion
    }
}
