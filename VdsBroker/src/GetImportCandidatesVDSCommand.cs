/*
 * Asks the IRS proxy for the ids of import candidates at a path, filtered by source and type
 * strings from ImportEnumsManager, and returns them as a new List<string>. The path is sent
 * without trailing slashes, and the reply is kept in mVmListReturn so ReturnStatus can read it.
 */
using System;
using System.Collections.Generic;
using CookComputing.XmlRpc;

using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcUtils;

using VdcCommon.VdcQueries;
using VdcCommon.Errors;
using VdcCommon.Ovf;

namespace VdsBroker
{
    internal class GetImportCandidatesVDSCommand : GetImportCandidateBase
    {
        private IrsVMListReturnForXmlRpc mVmListReturn;
        internal GetImportCandidatesVDSCommand(GetImportCandidatesVDSCommandParameters parameters)
            : base(parameters) { }

        protected override void ExecuteIrsBrokerCommand()
        {
            mVmListReturn = IrsProxy.getImportCandidates(
                _parameters.Path.TrimEnd('/'),
                ImportEnumsManager.CandidateSourceString(_parameters.CandidateSource),
                ImportEnumsManager.CandidateTypeString(_parameters.CandidateType));

            ProceedProxyReturnValue();
            ReturnValue = new List<string>(mVmListReturn.mVMList);
        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return mVmListReturn.mStatus; }
        }
    }
}
