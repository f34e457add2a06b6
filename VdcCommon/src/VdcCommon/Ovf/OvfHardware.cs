/*
 * Groups public static string codes, one per named hardware kind, for the OVF reader and writer
 * subclasses to share.
 */
namespace VdcCommon.Ovf
{
    public static class OvfHardware
    {
        public static string CPU = "3";
        public static string Memory = "4";
        public static string Network = "10";
        public static string DiskImage = "17";
        public static string Monitor = "20";
        public static string USB = "23";
    }
}
