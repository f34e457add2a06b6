using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;
using VdcCommon.VdcQueries;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Imports a candidate found at a path into an image group, on top of the base template images (BaseImageIDs, by drive).
    /// </summary>
    [DataContract]
    public class ImportCandidateVDSCommandParameters : StoragePoolDomainAndGroupIdBaseVDSCommandParameters
    {
        /// <summary>
        /// candidateID is a string while baseID is a Guid. baseImageIDs is stored by reference and
        /// keyed by drive, with one Guid per drive, so a drive cannot repeat.
        /// </summary>
        public ImportCandidateVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid imageGroupId, string candidateID, Guid baseID, Dictionary<string, Guid> baseImageIDs, ImportCandidateSourceEnum candidateSource, string importPath, bool force)
            : base(storagePoolId, storageDomainId, imageGroupId)
        {
            CandidateID = candidateID;
            BaseID = baseID;
            BaseImageIDs = baseImageIDs;
            CandidateSource = candidateSource;
            ImportPath = importPath;
            Force = force;
        }

        [DataMember]
        public string CandidateID { get; private set; }

        [DataMember]
        public Guid BaseID { get; private set; }

        [DataMember]
        public Dictionary<string, Guid> BaseImageIDs { get; private set; }

        [DataMember]
        public ImportCandidateSourceEnum CandidateSource { get; private set; }

        /// <summary>
        /// ImportPath is kept as given, without any check on null or form.
        /// </summary>
        [DataMember]
        public string ImportPath { get; private set; }

        [DataMember]
        public bool Force { get; private set; }
    }
}
