using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// A template found for import, shown by its template name.
    /// </summary>
    [DataContract]
    public class TemplateCandidateInfo : ImportCandidateInfoBase
    {
        [DataMember]
        private readonly VmTemplate _vmTemplateData;

        public TemplateCandidateInfo(VmTemplate vmTemplateData, ImportCandidateSourceEnum candidateSource, Dictionary<string, List<DiskImage>> imagesData)
            : base(candidateSource, imagesData)
        {
            _vmTemplateData = vmTemplateData;
        }

        public VmTemplate VmTemplateData
        {
            get { return _vmTemplateData; }
        }

        public override string CandidateDisplayName
        {
            // This throws NullReferenceException if the candidate was built with no template data.
            // The name is read on each call.
            get { return _vmTemplateData.name; }
        }
    }
}
