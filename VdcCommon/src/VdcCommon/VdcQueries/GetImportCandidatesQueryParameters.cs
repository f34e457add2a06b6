/*
 * Query input naming where to look for import candidates: a path, the source kind and the
 * candidate type. Each is set once by the constructor and serialized from its readonly field.
 * GetImportCandidatesVDSCommandParameters takes the same three values plus a pool id.
 */
using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The candidates for import of one type found at a path of one source; the answer is a map, not a queryable list.
    /// </summary>
    [DataContract]
    public class GetImportCandidatesQueryParameters : VdcQueryParametersBase
    {
        /// <summary>
        /// The path is stored as given; a null or empty path is not rejected here.
        /// </summary>
        [DataMember]
        private readonly string _path;

        [DataMember]
        private readonly ImportCandidateSourceEnum _candidateSource;

        [DataMember]
        private readonly ImportCandidateTypeEnum _candidateType;

        public GetImportCandidatesQueryParameters(string path, ImportCandidateSourceEnum candidateSource, ImportCandidateTypeEnum candidateType)
        {
            _path = path;
            _candidateSource = candidateSource;
            _candidateType = candidateType;
        }

        public string Path
        {
            get { return _path; }
        }

        public ImportCandidateSourceEnum CandidateSource
        {
            get { return _candidateSource; }
        }

        public ImportCandidateTypeEnum CandidateType
        {
            get { return _candidateType; }
        }

        /// <summary>
        /// Returns UNDEFINED whatever queryType is passed, as the other query parameters in this
        /// namespace do.
        /// </summary>
        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
