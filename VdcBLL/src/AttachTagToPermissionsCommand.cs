/*
 * Attaches one tag to each permission id in EntitiesList, writing a tag–permission map row only
 * for pairs that are not already mapped. It clears noActionDone once any row is written, and it
 * sets Succeeded whether or not anything was added.
 */
using System;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for attaching a tag to a permission
    /// </summary>
    internal class AttachTagToPermissionsCommand : AttachDetachTagToEntityCommandBase
    {
        internal AttachTagToPermissionsCommand(AttachEntityToTagParameters parameters)
            : base(parameters) 
        { 
        }
        
        protected override void ExecuteCommand()
        {
            tags_permissions_map newTagPermission;
            foreach (Guid permissionId in EntitiesList)
            {
                DbFacade.Instance.GetPermissionById(permissionId);

                // Skipping pairs that already exist keeps the map free of duplicate rows. The
                // (int)TagId cast needs TagId to be set, because casting a null int? throws.
                if (DbFacade.Instance.GetTagsByTagIdAndPermissionId((int)TagId, permissionId) == null)
                {
                    newTagPermission = new tags_permissions_map (permissionId, (int)TagId);
                    DbFacade.Instance.AddTagToPermission(newTagPermission);
                    noActionDone = false;
                }
            }
            Succeeded = true;
        }
    }
}
