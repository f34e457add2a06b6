/*
 * Shape of data a registered query returns; UNDEFINED is first, so it is the default value 0.
 */
using System.Runtime.Serialization;

namespace VdcCommon.VdcQueries
{
    [DataContract]
    public enum RegisterableQueryReturnDataType
    {
        [EnumMember]
        UNDEFINED,
        [EnumMember]
        IQUERYABLE,
        [EnumMember]
        LIST_IQUERYABLE,
        [EnumMember]
        SEARCH,
    }
}
