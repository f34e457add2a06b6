using System;
using System.Data.SqlClient;

namespace VdcBLL
{
    /// <summary>
    /// Class MacPoolExceededMaxException is thrown when the mac pool is already full
    /// </summary>
    public class MacPoolExceededMaxException : ApplicationException
    {
        /// <summary>
        /// Carries no message or data; the type alone signals a full MAC pool.
        /// </summary>
        public MacPoolExceededMaxException()
            : base()
        {
        }
    }
}
