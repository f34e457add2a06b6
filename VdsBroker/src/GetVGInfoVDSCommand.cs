/*
 * Fetches information about one volume group and returns its physical volumes as a list of LUNs.
 * It does this by reusing GetDeviceListVDSCommand.ParseLUNList on the pvlist entry of vgInfo.
 */
using System.Collections;
using CookComputing.XmlRpc;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using VdcCommon.VDSCommands;
namespace VdsBroker
{
    class GetVGInfoVDSCommand : VdsBrokerCommand
    {
        private OneVGReturnForXmlRpc _result;
        internal GetVGInfoVDSCommand(GetVGInfoVDSCommandParameters parameters)
            : base(parameters)
        {
        }


        private GetVGInfoVDSCommandParameters GetParameters
        {
            get { return Parameters as GetVGInfoVDSCommandParameters; }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
                _result = Broker.getVGInfo(GetParameters.VGID);
                ProceedProxyReturnValue();
                // pvlist must be present and must be an object array. A missing key yields null,
                // which ParseLUNList cannot read, and any other type fails the cast.
                ReturnValue = GetDeviceListVDSCommand.ParseLUNList((object[])((Hashtable)_result.vgInfo)["pvlist"]);
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get { return _result; }
        }
    }
}
