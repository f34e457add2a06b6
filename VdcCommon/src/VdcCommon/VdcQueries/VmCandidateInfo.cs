using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// A VM found for import, shown by its VM name.
    /// </summary>
    [DataContract]
    public class VmCandidateInfo : ImportCandidateInfoBase
    {
        [DataMember]
        private readonly VmStatic _vmData;

        public VmCandidateInfo(VmStatic vmData, ImportCandidateSourceEnum candidateSource, Dictionary<string, List<DiskImage>> imagesData)
            : base(candidateSource, imagesData)
        {
            _vmData = vmData;
        }

        public VmStatic VmData
        {
            get { return _vmData; }
        }

        public override string CandidateDisplayName
        {
            // This throws NullReferenceException when the VM data is null. It reads vm_name on
            // every call.
            get { return _vmData.vm_name; }
        }
    }
}
