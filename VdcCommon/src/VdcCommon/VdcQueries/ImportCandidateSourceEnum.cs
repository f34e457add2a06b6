using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// The source a candidate for import comes from.
    /// </summary>
    [DataContract]
    public enum ImportCandidateSourceEnum
    {
        [EnumMember]
        KVM,
        [EnumMember]
        VMWARE,
        /// <summary>
        /// The product's own export (OVF) format, read from its storage ("brironor" on the wire).
        /// </summary>
        [EnumMember]
        Brironor,
        /// <summary>
        /// Candidates read from an export storage domain.
        /// </summary>
        [EnumMember]
        ExportDomain
    }
}
