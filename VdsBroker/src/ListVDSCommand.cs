/*
 * Lists the VMs on a host with one broker call and returns a dictionary keyed by VM id. Each entry
 * holds the VM's dynamic data and a null statistics slot. The class keeps its own reply field and
 * overrides ReturnStatus and ReturnValueFromBroker to read from it.
 */
using System;
using System.Collections.Generic;
using VdcCommon.VDSCommands;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    // Get a list of all VMs that are currently running on a host
    internal class ListVDSCommand : VdsBrokerCommand
    {
        private VMListReturnForXmlRpc mVmListReturn;
        public ListVDSCommand(VdsIdVDSCommandParametersBase parameters)
            : base(parameters) { }

        protected override void ExecuteVdsBrokerCommand()
        {
            mVmListReturn = Broker.list();
            //Invoke return value
            ProceedProxyReturnValue();
            Dictionary<Guid, KeyValuePair<VmDynamic, VmStatistics>> vdms = new Dictionary<Guid, KeyValuePair<VmDynamic, VmStatistics>>();

            // Each list entry goes through buildVMDynamicDataFromList; an empty list gives an
            // empty dictionary, and a repeated vm_guid makes Add throw.
            for (int loop = 0; loop < mVmListReturn.mVmList.GetLength(0); loop++)
            {
                VmDynamic dynamic = VdsBrokerObjectsBuilder.buildVMDynamicDataFromList(mVmListReturn.mVmList[loop]);
                vdms.Add(dynamic.vm_guid, new KeyValuePair<VmDynamic, VmStatistics>(dynamic, null));
            }
            ReturnValue = vdms;
        }
        protected override StatusForXmlRpc ReturnStatus
        {
            get { return mVmListReturn.mStatus; }
        }
        protected override object ReturnValueFromBroker
        {
            get { return mVmListReturn; }
        }

        protected override bool IsPrintReturnValue
        {
            get
            {
                return false;
            }
        }
    }
}
