/*
 * Defines an exception for resource manager failures: one constructor wraps another exception
 * under the fixed message "ResourceManagerException", one takes a message, and the protected one
 * supports deserialization.
 */
using System;
using VdcDAL.DbBroker.AuditLogHandling;
using System.CodeDom;
using System.Runtime.Serialization;
using VdcBLL;

namespace VdcBLL
{
    [Serializable]
    public class ResourceManagerException : ApplicationException 
    {
        protected ResourceManagerException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public ResourceManagerException(Exception baseException) : base("ResourceManagerException", baseException) { }
        public ResourceManagerException(string errorStr) : base(errorStr) { }
    }
}
