/*
 * Wraps a System.Version in a serializable CLIObject, exposes its parts as read-only properties
 * and returns the same instance from ToVersion.
 */
using System;

namespace CalvaRix
{
    [Serializable()]
    public class CLICompatibilityVersion : CLIObject
    {
        private Version _Version;

        public CLICompatibilityVersion(Version Version)
        {
            _Version = Version;
        }

        /// <summary>
        /// MinorRevision and MajorRevision are the low and high 16 bits of Revision, which reads -1
        /// when the wrapped version has no revision part.
        /// </summary>
        public Int16 MinorRevision { get { return _Version.MinorRevision; } }
        public Int16 MajorRevision { get { return _Version.MajorRevision; } }
        public new int Major { get { return _Version.Major; } }
        public new int Minor { get { return _Version.Minor; } }
        public int Build { get { return _Version.Build; } }
        public int Revision { get { return _Version.Revision; } }

        internal Version ToVersion()
        {
            return _Version;
        }
    }
}
