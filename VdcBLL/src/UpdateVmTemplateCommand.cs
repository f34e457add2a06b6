/*
 * Saves the edited settings of an existing VM template. The constructor takes the new data from
 * the parameters. CanDoAction loads the stored template into mOldTemplate and checks the new data
 * against it and against the cluster. ExecuteCommand writes the data to the database and, for a
 * template in a storage pool other than the blank template, pushes it to the SPM.
 */
using System.Collections.Generic;
using VdcDAL;
using VdcCommon.VdcAction;
using VdcDAL.DbBroker;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcCommon;

namespace VdcBLL
{
    internal class UpdateVmTemplateCommand : VmTemplateCommand
    {
        #region Private Fields
        /// <summary>
        /// Stored version of the template, loaded in CanDoAction and compared with the new data for
        /// the rename and IsUpdateValid checks.
        /// </summary>
        private VmTemplate mOldTemplate;
        #endregion

        #region ctor
        internal UpdateVmTemplateCommand(UpdateVmTemplateParameters parameters)
            : base(parameters)
        {
            VmTemplate = parameters.VmTemplateData;
            VdsGroupId = VmTemplate.vds_group_id;
        }
        #endregion

        #region Properties
        protected UpdateVmTemplateParameters UpdateVmTemplateParameters
        {
            get { return Parameters as UpdateVmTemplateParameters; }
        }

        #endregion

        #region Command Code

        protected override bool CanDoAction()
        {
            // Starts false and becomes true only when every check in the chain passes; the empty
            // branches leave reporting to the check helpers, which are given the message list.
            bool returnValue = false;

            mOldTemplate = DbFacade.Instance.getVmTemplateByVmtGuid(VmTemplate.vmt_guid);
            VmTemplateHandler.UpdateDisksFromDb(mOldTemplate);
            if (mOldTemplate != null)
            {
                // If there was a name change, check that the new name is not used
                if (mOldTemplate.name != VmTemplate.name && isVmTemlateWithSameNameExist(VmTemplateName))
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_TEMPLATE_NAME_ALREADY_USED.ToString());
                }
                else if (VdsGroup == null)
                {
                    ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_VM_TEMPLATE_WITH_NONEXISTENT_VDS_GROUP.ToString());
                }
                else if (!IsMemorySizeLegal(VmTemplate.os, VmTemplate.mem_size_mb, ReturnValue.CanDoActionMessages, VdsGroup.compatibility_version.ToString()))
                {
                    // do nothing
                }
                else if (!IsVmPriorityValueLegal(UpdateVmTemplateParameters.VmTemplateData.priority, ReturnValue.CanDoActionMessages))
                {
                    // do nothing
                }
                else if (!IsDomainLegal(UpdateVmTemplateParameters.VmTemplateData.domain, ReturnValue.CanDoActionMessages))
                {
                    // do nothing
                }

                else if (VmTemplateHandler.mUpdateVmTemplate.IsUpdateValid(mOldTemplate, VmTemplate))
                {
                    returnValue = true;
                }
            }
            // The CPU socket check runs last, and only when every other check passed.
            if (returnValue)
                returnValue = AddVmCommand.CheckCpuSockets(UpdateVmTemplateParameters.VmTemplateData.num_of_sockets, UpdateVmTemplateParameters.VmTemplateData.cpu_per_socket,VdsGroup.compatibility_version.ToString(), ReturnValue.CanDoActionMessages);
            // The update action and type tokens are added on any failure.
            if (!returnValue)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__ACTION__UPDATE.ToString());
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.VAR__TYPE__VM_TEMPLATE.ToString());
            }
            return returnValue;
        }


        protected override void ExecuteCommand()
        {
            if (VmTemplate != null)
            {
                UpdateVmTemplate();
                // The blank template, and a template with no storage pool, are saved only to the
                // database.
                if (VmTemplate.storage_pool_id != null && VmTemplate.vmt_guid != VmTemplateHandler.BlankVmTemplateId)
                {
                    // Update the template on the hsm (SPM)
                    UpdateTemplateInSpm(VmTemplate.storage_pool_id.Value, new List<VmTemplate>() { VmTemplate });
                }
                Succeeded = true;
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                if (!Succeeded)
                {
                    return AuditLogType.USER_UPDATE_VM_TEMPLATE_FAILED;
                }
                return AuditLogType.USER_UPDATE_VM_TEMPLATE;
            }
        }

        private void UpdateVmTemplate()
        {
            DbFacade.Instance.saveVmTemplate(VmTemplate);
        }
        #endregion
    }
}
