using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// One import candidate, named by its id or (IsName) by its display name, at a path of one
    /// source.
    /// </summary>
    [DataContract]
    public class CandidateInfoParameters : GetImportCandidatesQueryParameters
    {
        [DataMember]
        private readonly string _candidateIdOrName;

        /// <summary>
        /// When true, CandidateIdOrName holds a display name; when false, it holds an id.
        /// </summary>
        [DataMember]
        private readonly bool _isName;

        /// <summary>
        /// Path, source and type go to the base class.
        /// </summary>
        public CandidateInfoParameters(string candidateIdOrName, bool isName, string path, ImportCandidateSourceEnum candidateSource, ImportCandidateTypeEnum candidateType)
            : base(path, candidateSource, candidateType)
        {
            _candidateIdOrName = candidateIdOrName;
            _isName = isName;
        }

        public string CandidateIdOrName
        {
            get { return _candidateIdOrName; }
        }

        public bool IsName
        {
            get { return _isName; }
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // UNDEFINED is returned whatever the query type.
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
