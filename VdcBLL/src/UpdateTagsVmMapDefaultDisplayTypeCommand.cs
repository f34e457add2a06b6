/*
 * Changes the default display type stored on an existing tag–VM map row by passing the map from
 * the parameters straight to the database.
 */
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for updating a VmMap's default display type
    /// </summary>
    internal class UpdateTagsVmMapDefaultDisplayTypeCommand : TagsCommandBase
    {
        internal UpdateTagsVmMapDefaultDisplayTypeCommand(TagsVmMapParameters parameters)
            : base(parameters) 
        {
        }

        protected TagsVmMapParameters TagsVmMapParameters
        {
            get { return Parameters as TagsVmMapParameters; }
        }

        protected override bool CanDoAction()
        {
            // The tag and VM ids come from the TagsVmMap object, not from TagId, so the check and
            // the update target the same pair. A pair with no map row is refused.
            tags_vm_map tagVm = DbFacade.Instance.GetTagVmByTagIdAndByvmId(TagsVmMapParameters.TagsVmMap.tag_id,
                    TagsVmMapParameters.TagsVmMap.vm_id);

            if (tagVm == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VDC_CAN_NOT_DO_ACTION_TAG_WAS_NOT_INITIALIZED.ToString());
                return false;
            }

            return true;
        }
        
        protected override void ExecuteCommand()
        {
            // Only the database row changes here. TagsDirector is not touched.
            DbFacade.Instance.UpdateTagsVmDefaultDisplayType(TagsVmMapParameters.TagsVmMap);

            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                return Succeeded ? AuditLogType.TAG_VM_MAP_UPDATED : AuditLogType.TAG_VM_MAP_UPDATE_FAILED;
            }
        }
    }
}
