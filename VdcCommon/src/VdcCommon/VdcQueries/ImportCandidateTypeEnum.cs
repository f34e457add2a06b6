/*
 * Kind of import candidate; member names travel on the wire.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public enum ImportCandidateTypeEnum
    {
        [EnumMember]
        VM,
        [EnumMember]
        TEMPLATE
    }
}
