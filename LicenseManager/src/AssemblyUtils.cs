using System;
using System.IO;
using System.Reflection;

namespace VdcUtils
{
    /// <summary>
    /// Release date of the running version, compared by the licence with the end of its support
    /// window: the time the LicenseManager assembly was built (its file's last write time).
    /// </summary>
    internal static class AssemblyUtils
    {
        public static DateTime GetVersionReleaseDate()
        {
            return File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location);
        }
    }
}
