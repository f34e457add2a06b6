/*
 * Asks the host for the ISO file names available in a storage pool and returns them as a new List
 * of string copied from the reply's mVMList. Both the status and the list come from the stored
 * _isoList, which subclasses can also reach because it is protected.
 */
using System;
using System.Collections.Generic;
using CookComputing.XmlRpc;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;
using StorageDomainType=VdcDAL.StorageDomainType;

namespace VdsBroker
{
    class HsmGetIsoListVDSCommand : VdsBrokerCommand
    {
        protected IsoListReturnForXmlRpc _isoList;
        internal HsmGetIsoListVDSCommand(HSMGetIsoListParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteVdsBrokerCommand()
        {
                _isoList = Broker.getIsoList(((HSMGetIsoListParameters) Parameters).StoragePoolId.ToString());
                // ProceedProxyReturnValue checks the returned status before the list is read.
                ProceedProxyReturnValue();
                ReturnValue = new List<string>(_isoList.mVMList);
            
        }

        protected override Object ReturnValueFromBroker
        {
            get { return _isoList; }
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _isoList.mStatus; }
        }
    }
}
