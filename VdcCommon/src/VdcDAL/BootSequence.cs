/*
 * Defines BootSequence values for data contract serialization, each member marked with EnumMember.
 */
using System;
using System.Runtime.Serialization;

namespace VdcDAL
{
    [Serializable]
    [DataContract]
    public enum BootSequence
    {
        /// <summary>
        /// Values follow declaration order, from C = 0 to ND = 14, so inserting a member shifts
        /// every later value.
        /// </summary>
        [EnumMember]
        C,
        [EnumMember]
        DC,
        [EnumMember]
        N,
        [EnumMember]
        CDN,
        [EnumMember]
        CND,
        [EnumMember]
        DCN,
        [EnumMember]
        DNC,
        [EnumMember]
        NCD,
        [EnumMember]
        NDC,
        [EnumMember]
        CD,
        [EnumMember]
        D,
        [EnumMember]
        CN,
        [EnumMember]
        DN,
        [EnumMember]
        NC,
        [EnumMember]
        ND,
    }
}
