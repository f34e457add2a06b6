/*
 * Names string keys and values in one place for other code to reference.
 */
namespace VdsBroker
{
    public static class IrsProperties
    {
        /// <summary>
        /// Const fields are copied into referencing code when it is built, so changing one requires
        /// those callers to be rebuilt.
        /// </summary>
        public const string clusterInfo = "irs";
        public const string cluster = "cluster";
        public const string operational = "Operational";
        public const string diskTotal = "disktotal";
        public const string diskFree = "diskfree";
        public const string isoPrefix = "isoprefix";
        public const string cpuSys = "cpuSys";
        public const string cpuUser = "cpuUser";
        public const string memUsed = "memUsed";
        public const string readRate = "readRate";
        public const string writeRate = "writeRate";
        public const string diskUtil = "diskUtil";
        public const string network = "network";
        /// <summary>
        /// Unlike the rest, ifSpeed and ifName are plain static fields and can be reassigned at run
        /// time.
        /// </summary>
        public static string ifSpeed = "speed";
        public static string ifName = "name";

        /// <summary>
        /// Static readonly values are read at run time and cannot be reassigned after
        /// initialization.
        /// </summary>
        public static readonly string uuid = "uuid";
        public static readonly string size = "size";
        public static readonly string children = "children";
        public static readonly string parent = "parent";
        public static readonly string description = "description";
        public static readonly string path = "path";
        public static readonly string ImageStatus = "status";
    }
}
