using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcDAL;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// Exports a VM (its images by drive and its metadata) with its template to a path.
    /// </summary>
    [DataContract]
    public class ExportCandidateVDSCommandParameters : StorageDomainIdParametersBase
    {
        /// <summary>
        /// Both dictionaries are stored by reference, not copied. VmMeta and VmTemplateMeta are
        /// stored as plain strings, with no check here.
        /// </summary>
        public ExportCandidateVDSCommandParameters(Guid storagePoolId, Guid storageDomainId, Guid vmGUID, Dictionary<string, List<Guid>> listOfImages, string vmMeta, Guid vmTemplateGUID, Dictionary<string, Guid> vmTemplateImageGUIDs, string vmTemplateMeta, string path, bool collapse, bool force)
            : base(storagePoolId, storageDomainId)
        {
            VmGUID = vmGUID;
            ListOfImages = listOfImages;
            VmMeta = vmMeta;
            VmTemplateGUID = vmTemplateGUID;
            VmTemplateImageGUIDs = vmTemplateImageGUIDs;
            VmTemplateMeta = vmTemplateMeta;
            Path = path;
            Collapse = collapse;
            Force = force;
        }

        [DataMember]
        public Guid VmGUID { get; private set; }

        /// <summary>
        /// Each drive key maps to a list of image ids, while VmTemplateImageGUIDs maps each drive
        /// to a single id. Keys are unique within each dictionary.
        /// </summary>
        [DataMember]
        public Dictionary<string, List<Guid>> ListOfImages { get; private set; }

        [DataMember]
        public string VmMeta { get; private set; }

        [DataMember]
        public Guid VmTemplateGUID { get; private set; }

        [DataMember]
        public Dictionary<string, Guid> VmTemplateImageGUIDs { get; private set; }

        [DataMember]
        public string VmTemplateMeta { get; private set; }

        [DataMember]
        public string Path { get; private set; }

        [DataMember]
        public bool Collapse { get; private set; }

        [DataMember]
        public bool Force { get; private set; }
    }
}
