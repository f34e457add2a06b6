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
        VMWARE
    }
}
