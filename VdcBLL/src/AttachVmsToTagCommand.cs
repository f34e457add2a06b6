/*
 * Attaches a tag to each VM or template id in VmsList, adding a map row only where none exists. It
 * records the names of newly attached and already attached VMs in separate custom log values.
 */
using System;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for attaching a tag to a vm/template
    /// </summary>
    internal class AttachVmsToTagCommand : VmsTagMapBase
    {
        internal AttachVmsToTagCommand(AttachEntityToTagParameters parameters)
            : base(parameters) { }

        protected override void ExecuteCommand()
        {
            VM vm;
            tags_vm_map vmTag;
            if (TagId != null)
            {
                foreach (Guid vmId in VmsList)
                {
                    vm = DbFacade.Instance.GetvmsBy_vm_guid(vmId);
                    if (DbFacade.Instance.GetTagVmByTagIdAndByvmId((int)TagId, vmId) == null)
                    {
                        if (vm != null)
                        {
                            AppendCustomValue("VmsNames", vm.vm_name, ", ");
                        }
                        vmTag = new tags_vm_map((int)TagId, vmId);
                        DbFacade.Instance.AttachVmToTag(vmTag);
                        noActionDone = false;
                    }
                    else if (vm != null)
                    {
                        AppendCustomValue("VmsNamesExists", vm.vm_name, ", ");
                    }

                }
            }
            // Succeeded is set outside the TagId check, so with no TagId the run still ends with
            // Succeeded true. noActionDone is also still true, which logs
            // TAG_ALREADY_ATTACHED_VMS.
            Succeeded = true;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // TAG_ATTACH_FAILED_VMS appears only when at least one row was written but
                // Succeeded never became true.
                if (noActionDone) return AuditLogType.TAG_ALREADY_ATTACHED_VMS;
                return Succeeded ? AuditLogType.TAG_ATTACHED_VMS : AuditLogType.TAG_ATTACH_FAILED_VMS;
            }
        }
       
    }
}
