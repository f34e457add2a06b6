using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// A VM or template found for import: where it comes from and its disk images, grouped by
    /// drive (each list holds the images of one drive).
    /// </summary>
    [DataContract]
    [KnownType(typeof(VmCandidateInfo))]
    [KnownType(typeof(TemplateCandidateInfo))]
    public abstract class ImportCandidateInfoBase
    {
        [DataMember]
        private readonly ImportCandidateSourceEnum _candidateSource;

        [DataMember]
        private readonly Dictionary<string, List<DiskImage>> _imagesData;

        protected ImportCandidateInfoBase(ImportCandidateSourceEnum candidateSource, Dictionary<string, List<DiskImage>> imagesData)
        {
            _candidateSource = candidateSource;
            _imagesData = imagesData;
        }

        public ImportCandidateSourceEnum CandidateSource
        {
            get { return _candidateSource; }
        }

        public Dictionary<string, List<DiskImage>> ImagesData
        {
            get { return _imagesData; }
        }

        /// <summary>
        /// The name the candidate is shown and looked up by.
        /// </summary>
        public abstract string CandidateDisplayName { get; }
    }
}
