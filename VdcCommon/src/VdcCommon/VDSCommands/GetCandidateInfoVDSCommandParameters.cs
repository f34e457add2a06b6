using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;
using VdcCommon.VdcQueries;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Reads the information of one import candidate (CandidateID) found at a path of one source.
    /// </summary>
    [DataContract]
    public class GetCandidateInfoVDSCommandParameters : GetImportCandidatesVDSCommandParameters
    {
        public GetCandidateInfoVDSCommandParameters(Guid storagePoolId, string candidateID, string path, ImportCandidateSourceEnum candidateSource, ImportCandidateTypeEnum candidateType)
            : base(storagePoolId, path, candidateSource, candidateType)
        {
            CandidateID = candidateID;
        }

        [DataMember]
        public string CandidateID { get; private set; }
    }
}
