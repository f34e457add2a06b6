/*
 * Moves a VM's images to another storage domain. The VM is given by id, or in the "object" set by
 * a CLIVm whose guid is copied into VmId; StorageDomainId is mandatory in both sets. The VM is
 * re-read with GetVmByVmId to check its current status. The MoveVm action runs only when the VM is
 * not up, paused or suspended, and WriteVm then writes the VM by id. Problems are reported as
 * warnings, not errors.
 */
namespace CalvaRix
{
    using System;
    using System.Management.Automation;

    using VdcBLL = VdcFrontend.Frontend;
    using VdcCommon;
    using VdcCommon.VdcAction;
    using VdcDAL;

    using VdcCommon.VdcQueries;


    [Cmdlet("Move", "VmImages", DefaultParameterSetName = DEFAULT_PARAM_SET)]
    public class PSCmdlet_Move_Vm : CLIVmCmdlet
    {
        private CLIVm _vmObject;
        private Guid _vmId;
        private Guid _storageDomainId;

        [Parameter(Position = 0, ParameterSetName = DEFAULT_PARAM_SET, Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public Guid VmId
        {
            get { return _vmId; }
            set { _vmId = value; }
        }

        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        public Guid StorageDomainId
        {
            get { return _storageDomainId; }
            set { _storageDomainId = value; }
        }

        [Parameter(Position = 0, ParameterSetName = "object", Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public CLIVm VmObject
        {
            get { return _vmObject; }
            set { _vmObject = value; }
        }

        #region CmdletBase<CLITemplate> Implementation

        protected override string getErrorType()
        {
            return "UnableToMoveVm";
        }

        protected override void QProcessRecord()
        {
            switch(ParameterSetName)
            {
                case DEFAULT_PARAM_SET: break;
                // Copying the guid lets the rest of the method work only with VmId, whichever set
                // was used.
                case "object": VmId = VmObject.mVmStatic.vm_guid; break;
                default: ThrowErrorInvalidParameterSet();
                         return;    
            }

            // A fresh query is used so the status check sees the VM's current state rather than
            // that of a piped object.
            VdcQueryReturnValue retVal = VdcBLL.RunQuery(VdcQueryType.GetVmByVmId,new GetVmByVmIdParameters(VmId));
            VM vm = null;
            
            if (retVal != null && retVal.ReturnValue != null)
                vm = (VM)retVal.ReturnValue;

            if (vm != null)
            {
                // A running, paused or suspended VM gets a warning and the record ends without any
                // action being run.
                if (VM.isStatusUpOrPausedOrSuspended(vm.status))
                {
                    WriteWarning("Can't Move a running or suspended vm, please stop it before move");
                    return;
                }
                // The action's return value is not inspected; the VM is written by id afterwards
                // in either case.
                RunAction(VdcActionType.MoveVm, new MoveVmParameters(VmId, StorageDomainId));

                WriteVm(VmId);
            }
            else
            {
                // An id that matches no VM only produces a warning, so later pipeline records are
                // still processed.
                WriteWarning("Cannot move vm, invalid vm  ID :" + VmId);
            }
        }

        #endregion
    }
}
