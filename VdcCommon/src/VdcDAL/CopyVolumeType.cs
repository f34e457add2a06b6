/*
 * Volume kinds with fixed explicit values 6, 7 and 8.
 */
using System;
using System.Runtime.Serialization;

namespace VdcDAL
{
    [Serializable]
    [DataContract]
    public enum CopyVolumeType
    {
        SharedVol = 6,
        InternalVol = 7,
        LeafVol = 8,
    }
}
