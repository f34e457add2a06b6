/*
 * Detaches a tag from each VM or template in VmsList that carries it and appends the detached VMs'
 * names to the VmsNames log value.
 */
using System;
using System.Linq;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    /// <summary>
    /// Class for detaching a tag from a vm/template
    /// </summary>
    internal class DetachVmFromTagCommand : VmsTagMapBase
    {
        internal DetachVmFromTagCommand(AttachEntityToTagParameters parameters)
            : base(parameters) { }

        protected override void ExecuteCommand()
        {
            VM vm;
            foreach (Guid vmId in VmsList)
            {
                if (TagId != null)
                {
                    // Ids without a mapping are skipped. Succeeded turns true on the first real
                    // detach and stays true for the rest of the run.
                    if (DbFacade.Instance.GetTagVmByTagIdAndByvmId((int)TagId, vmId) != null)
                    {
                        vm = DbFacade.Instance.GetvmsBy_vm_guid(vmId);
                        if (vm != null)
                        {
                            AppendCustomValue("VmsNames", vm.vm_name, ", ");
                        }
                        DbFacade.Instance.DetachVmFromTag((int)TagId, vmId);
                        Succeeded = true;
                    }
                }
            }
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // Succeeded stays false with an empty VmsList, a null TagId, or no mapped VM, and
                // in each of those cases the failure type is logged.
                return Succeeded ? AuditLogType.TAG_DETACHED_VMS : AuditLogType.TAG_DETACH_FAILED_VMS;
            }
        }
       
    }
}
