using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;
using VdcCommon.VdcQueries;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Lists the import candidates of one type found at a path of one source.
    /// </summary>
    [DataContract]
    public class GetImportCandidatesVDSCommandParameters : IrsBaseVDSCommandParameters
    {
        /// <summary>
        /// Only the pool goes to the base; no host or domain is named. Path is a plain string and
        /// is not checked for null or form.
        /// </summary>
        public GetImportCandidatesVDSCommandParameters(Guid storagePoolId, string path, ImportCandidateSourceEnum candidateSource, ImportCandidateTypeEnum candidateType)
            : base(storagePoolId)
        {
            Path = path;
            CandidateSource = candidateSource;
            CandidateType = candidateType;
        }

        [DataMember]
        public string Path { get; private set; }

        [DataMember]
        public ImportCandidateSourceEnum CandidateSource { get; private set; }

        [DataMember]
        public ImportCandidateTypeEnum CandidateType { get; private set; }
    }
}
