/*
 * Shared base for the import-candidate commands. Its constructor stores the parameters, typed as
 * GetImportCandidatesVDSCommandParameters, in _parameters, so subclasses can read Path,
 * CandidateSource and CandidateType without casting.
 */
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
    internal abstract class GetImportCandidateBase : IrsBrokerCommand
    {
        protected GetImportCandidatesVDSCommandParameters _parameters;

        internal GetImportCandidateBase(GetImportCandidatesVDSCommandParameters parameters)
            : base(parameters) 
        {
            _parameters = (GetImportCandidatesVDSCommandParameters)parameters;
        }
    }
}
