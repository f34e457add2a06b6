using System;

namespace LicenseManager
{
    /// <summary>
    /// Thrown by the file loader when a licence file fails its signature or version check; the
    /// file manager then stops loading and puts the licence in no-licence state.
    /// </summary>
    [Serializable]
    public class LicenseException : Exception
    {
        public LicenseException()
        {
        }

        public LicenseException(string message)
            : base(message)
        {
        }
    }
}
