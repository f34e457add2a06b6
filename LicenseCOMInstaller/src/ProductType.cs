using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;


namespace LicenseCOMInstaller
{
    /// <summary>
    /// Product type enumeration
    /// </summary>
    public enum ProductType
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// Desktop
        /// </summary>
        Desktop = 0,
        /// <summary>
        /// Server
        /// </summary>
        Server = 1,
        /// <summary>
        /// Desktop and Server
        /// </summary>
        ServerAndDesktop = 2
    };
}
