/*
 * Stop modes, serializable both as a [Serializable] type and through data contracts.
 */
using System;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [Serializable]
    [DataContract]
    public enum StopVmTypeEnum
    {
        [EnumMember]
        NORMAL,
        [EnumMember]
        CANNOT_SHUTDOWN,
    }
}
