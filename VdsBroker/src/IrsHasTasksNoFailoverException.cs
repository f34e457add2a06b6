/*
 * Defines an IRS error exception for when the SPM has tasks and no failover will be performed; it
 * can wrap another exception, carry its own message or use a fixed default.
 */
using System;
using System.Runtime.Serialization;

namespace VdsBroker
{
    [Serializable]
    public class IrsHasTasksNoFailoverException : IRSErrorException
    {
        protected IrsHasTasksNoFailoverException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public IrsHasTasksNoFailoverException(Exception baseException) : base(baseException)
        { }

        public IrsHasTasksNoFailoverException(string errorStr)
            : base(errorStr)
        { }

        /// <summary>
        /// With no arguments, the fixed "Spm has tasks" message is passed on through the string
        /// constructor.
        /// </summary>
        public IrsHasTasksNoFailoverException()
            : this("Spm has tasks, No failover will be performed")
        { }
    }
}
