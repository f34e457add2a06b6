/*
 * Inactive is 0, so a default-initialized field reads Inactive.
 */
using System;

namespace VdcDAL
{
    [Serializable]
    public enum AdRefStatus
    {
        Inactive = 0,
        Active = 1,
    }
}
