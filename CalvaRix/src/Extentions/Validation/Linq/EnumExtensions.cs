/*
 * Provides enum helpers. The ApiEnumExceptions overloads each return a fixed string for their enum
 * type, whatever value is passed, and Has is a flag test that works on any enum.
 */
using System;
using VdcCommon;
using VdcDAL;

namespace CalvaRix.Extentions.Validation.Linq
{
    public static class EnumExtensions
    {
        #region --- Enum Operation Extentions -------

        internal static string ApiEnumExceptions(this StorageDomainType source)
        {
            return "Master";
        }

        internal static string ApiEnumExceptions(this EventNotificationMethods source)
        {
            return "";
        }

        internal static string ApiEnumExceptions(this StorageType source)
        {
            return "UNKNOWN";
        }

        internal static string ApiEnumExceptions(this VmOsType source)
        {
            return "Unassigned";
        }

        internal static string ApiEnumExceptions(this DiskType source)
        {
            return "Unassigned,Shared,Swap,Temp"; 
        }

        internal static string ApiEnumExceptions(this VolumeType source)
        {
            return "Unassigned";
        }

        /// <summary>
        /// Tests flags by boxing both values and casting them to int, so the result is (value &amp;
        /// flag) == flag. For example, 6 has 2 (6 &amp; 2 = 2) but not 1. Any cast failure, such as
        /// an enum whose underlying type is not int, returns false instead of throwing.
        /// </summary>
        static public bool Has<T>(this Enum type, T value)
        {
            try
            {
                return (((int)(object)type & (int)(object)value) == (int)(object)value);
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
