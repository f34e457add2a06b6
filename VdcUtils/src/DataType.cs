/*
 * Names the value kinds that ValidateParse can be asked to check.
 */
using System;

namespace VdcUtils
{
    public enum DataType
    {
        String,
        Int,
        Bool,
        DateTime,
        TimeSpan,
        Version
    }
}
