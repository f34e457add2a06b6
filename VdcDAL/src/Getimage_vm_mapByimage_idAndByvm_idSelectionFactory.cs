/*
 * Creates the stored procedure command that looks up image_vm_map rows by an image id and a vm id,
 * both taken from one identity object, and translates those two parameter names back to entity
 * properties when a database error cites one of them.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace VdcDAL
{
    /// <summary>
    /// Constructs stored procedure commands to select a image_vm_map entity by image_idAndvm_id
    /// </summary>
    internal class Getimage_vm_mapByimage_idAndByvm_idSelectionFactory
        : ISelectionFactory<Getimage_vm_mapByimage_idAndByvm_idIdentity>
        , IDbToBusinessEntityNameMapper
    {
        #region ISelectionFactory<Getimage_vm_mapByimage_idAndByvm_idIdentity> Members

        public System.Data.Common.DbCommand ConstructSelectCommand(Microsoft.Practices.EnterpriseLibrary.Data.Database db, Getimage_vm_mapByimage_idAndByvm_idIdentity getimage_vm_mapByimage_idAndByvm_idIdentity)
        {
            System.Data.Common.DbCommand new_selectCommand = null;
            new_selectCommand = db.GetStoredProcCommand("dbo.Getimage_vm_mapByimage_idAndByvm_id");
            // Both keys are sent as Guid input parameters; because the identity's properties are
            // read directly, a null identity throws NullReferenceException here.
            db.AddInParameter(new_selectCommand, "image_id", System.Data.DbType.Guid, getimage_vm_mapByimage_idAndByvm_idIdentity.Image_id);
            db.AddInParameter(new_selectCommand, "vm_id", System.Data.DbType.Guid, getimage_vm_mapByimage_idAndByvm_idIdentity.Vm_id);
            return new_selectCommand;
        }

        #endregion

        #region IDbToBusinessEntityNameMapper Members

        public string MapDbParameterToBusinessEntityProperty(string dbParameter)
        {
            string businessEntityProperty = "";
            // Each known parameter maps to a property of the same name, so "image_id" returns
            // "image_id" and "vm_id" returns "vm_id"; the empty starting value is never returned,
            // because every other name reaches the default case and throws.
            switch (dbParameter)
            {
                case "image_id":
                    businessEntityProperty = "image_id";
                    break;
                case "vm_id":
                    businessEntityProperty = "vm_id";
                    break;
                default:
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, DbBroker.Generic.GenericResources.InvalidParameterName), dbParameter);
            }
            return businessEntityProperty;
        }


        #endregion
    }
}
