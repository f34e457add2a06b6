/*
 * Fetches the info for one import candidate at a path and converts it with
 * GetCandidateInfoByIrsInfoList, inherited from GetImportCandidatesInfoVDSCommand. That conversion
 * branches on the base's _parameters.CandidateSource, so these parameters serve both as
 * CandidateParameters here and as the base's import parameters.
 */
using System;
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
    internal class GetCandidateInfoVDSCommand : GetImportCandidatesInfoVDSCommand
    {
        #region temp properties and vars
        private ImportCandidateInfoReturnForXmlRpc _candidateVMInfoRetVal;
        #endregion

        #region c'tor
        internal GetCandidateInfoVDSCommand(GetCandidateInfoVDSCommandParameters parameters)
            : base(parameters) { }

        private GetCandidateInfoVDSCommandParameters CandidateParameters
        {
            get
            {
                return Parameters as GetCandidateInfoVDSCommandParameters;
            }
        }
        #endregion

        protected override void ExecuteIrsBrokerCommand()
        {
            _candidateVMInfoRetVal = IrsProxy.getCandidateInfo(
                CandidateParameters.CandidateID,
                CandidateParameters.Path.TrimEnd('/'),
                ImportEnumsManager.CandidateSourceString(CandidateParameters.CandidateSource));

            ProceedProxyReturnValue();
            // Unlike the base class's loop over many candidates, a conversion failure here is not
            // caught, so its IRSErrorException propagates out of this method.
            ReturnValue = GetCandidateInfoByIrsInfoList(_candidateVMInfoRetVal.mInfoList);
        }


        #region protected properties overriding
        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _candidateVMInfoRetVal.mStatus; }
        }
        #endregion
    }
}
