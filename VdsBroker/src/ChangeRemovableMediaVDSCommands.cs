using System;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    /// <summary>
    /// Change the ISO on an existing VM ISO Drive
    /// </summary>
    internal class ChangeDiskVDSCommand : VmReturnVdsBrokerCommand
    {
        private readonly String mIsoLocation = String.Empty;

        internal ChangeDiskVDSCommand(ChangeDiskVDSCommandParameters parameters)
            : base(parameters)
        {
            // DiskPath is the new ISO location.
            mIsoLocation = parameters.DiskPath;
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            mVmReturn = Broker.changeDisk(mVmId.ToString(), mIsoLocation);
            //Invoke return value
            ProceedProxyReturnValue();
            // Only the VM status is returned; the media change itself is not read back.
            ReturnValue = VdsBrokerObjectsBuilder.buildVMDynamicData(mVmReturn.mVm).status;
        }


    }



    /// <summary>
    /// Change the Floppy on an existing VM Floppy Drive
    /// </summary>
    internal class ChangeFloppyVDSCommand : VmReturnVdsBrokerCommand
    {
        private readonly String mIsoLocation = String.Empty;

        internal ChangeFloppyVDSCommand(ChangeDiskVDSCommandParameters parameters)
            : base(parameters)
        {
            // This reuses the disk-change parameter type; DiskPath holds the floppy image
            // location.
            mIsoLocation = parameters.DiskPath;
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            mVmReturn = Broker.changeFloppy(mVmId.ToString(), mIsoLocation);//<xmlrpc input
            //Invoke return value
            ProceedProxyReturnValue();
            // As with the ISO change, only the resulting VM status is returned.
            ReturnValue = VdsBrokerObjectsBuilder.buildVMDynamicData(mVmReturn.mVm).status;
        }
    }
}
