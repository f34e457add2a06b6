/*
 * Search date choices numbered from 1, so the default 0 matches no member.
 */
using System;
namespace VdcDAL
{
    [Serializable]
    public enum DateEnumForSearch
    {
        Today = 1,
        Yesterday = 2
    }
}
