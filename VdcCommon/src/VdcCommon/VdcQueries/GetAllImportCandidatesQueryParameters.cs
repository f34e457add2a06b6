using System;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The candidates for import of one type found at a path, from every source.
    /// </summary>
    [DataContract]
    public class GetAllImportCandidatesQueryParameters : VdcQueryParametersBase
    {
        [DataMember]
        private readonly string _path;

        /// <summary>
        /// No source is given, unlike CandidateInfoParameters, so this covers the candidates from
        /// every source.
        /// </summary>
        [DataMember]
        private readonly ImportCandidateTypeEnum _candidateType;

        public GetAllImportCandidatesQueryParameters(string path, ImportCandidateTypeEnum candidateType)
        {
            _path = path;
            _candidateType = candidateType;
        }

        public string Path
        {
            get { return _path; }
        }

        public ImportCandidateTypeEnum CandidateType
        {
            get { return _candidateType; }
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            // UNDEFINED is returned for every query type, and the argument is ignored.
            return RegisterableQueryReturnDataType.UNDEFINED;
        }
    }
}
