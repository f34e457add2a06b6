/*
 * Defines the exception types the VDS broker throws, all rooted in VDSExceptionBase, which can
 * carry a VDSError with a VdcBllErrors code beside the usual message. VDSGenericException is the
 * common parent of the error, protocol, network and task-result types. Each string constructor
 * adds its type name to the front of the message and passes it up the chain. Only constructors
 * that take an error code fill in VdsError.
 */
using System;
using System.Runtime.Serialization;
using VdcCommon.Errors;

namespace VdsBroker
{
    /// <summary>
    /// A base VDS exception that has the additional VDS Error.
    /// </summary>
    [DataContract]
    public class VDSExceptionBase : ApplicationException
    {
        /// <summary>
        /// Set only by constructors that take a VdcBllErrors code; the message-only and wrapping
        /// constructors leave it null, so callers must check before reading Code.
        /// </summary>
        public VDSError VdsError
        {
            get;
            set;
        }

        public VDSExceptionBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public VDSExceptionBase(string errMessage, Exception baseException)
            : base(errMessage, baseException)
        {
        }

        public VDSExceptionBase(string errMessage) : base(errMessage)
        {
        }

        /// <summary>
        /// Chains to the parameterless base constructor, so Message is the default
        /// ApplicationException text and the detail lives only in VdsError.
        /// </summary>
        public VDSExceptionBase(VdcBllErrors errCode)
        {
            VdsError = new VDSError { Code = errCode };
        }
    }

    [Serializable]
    public class VDSGenericException : VDSExceptionBase
    {
        protected VDSGenericException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Keeps the message as given; the derived wrapping constructors route here, so
        /// VDSErrorException(ex) ends up with Message "VDSErrorException: " and ex as
        /// InnerException.
        /// </summary>
        public VDSGenericException(string message, Exception baseException)
            : base(message, baseException)
        {
        }

        public VDSGenericException(Exception baseException) : base("VDSGenericException: ", baseException)
        {
        }

        /// <summary>
        /// Derived string constructors chain through here, so the prefixes stack:
        /// VDSErrorException("timeout") gives "VDSGenericException: VDSErrorException: timeout".
        /// </summary>
        public VDSGenericException(string errorStr) : base("VDSGenericException: " + errorStr)
        {
        }

        public VDSGenericException(VdcBllErrors errorCode) : base(errorCode)
        {
        }

        /// <summary>
        /// errorStr becomes the message with no prefix added, and the code is stored in VdsError
        /// beside it.
        /// </summary>
        public VDSGenericException(VdcBllErrors errorCode, string errorStr)
            : base(errorStr)
        {
            VdsError = new VDSError { Code = errorCode };
        }
    }

    [Serializable]
    public class VDSErrorException : VDSGenericException
    {
        protected VDSErrorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public VDSErrorException(Exception baseException) : base("VDSErrorException: ", baseException)
        {
        }

        public VDSErrorException(string errorStr) : base("VDSErrorException: " + errorStr)
        {
        }

        public VDSErrorException(VdcBllErrors errorCode) : base(errorCode)
        {
        }

        /// <summary>
        /// Goes through the generic code-and-message constructor, so no type prefix is added to
        /// errorStr.
        /// </summary>
        public VDSErrorException(VdcBllErrors errorCode, string errorStr)
            : base(errorCode, errorStr)
        {
        }
    }

    [Serializable]
    public class VDSProtocolException : VDSGenericException
    {
        protected VDSProtocolException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public VDSProtocolException(Exception baseException) : base("VDSProtocolException: ", baseException)
        {
        }

        public VDSProtocolException(string errorStr) : base("VDSProtocolException: " + errorStr)
        {
        }
    }

    [Serializable]
    public class VDSNetworkException : VDSGenericException
    {
        protected VDSNetworkException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public VDSNetworkException(Exception baseException) : base("VDSNetworkException: ", baseException)
        {
        }

        public VDSNetworkException(string errorStr) : base("VDSNetworkException: " + errorStr)
        {
        }
    }


    /// <summary>
    /// String messages get the same stacked prefix, for example "VDSGenericException:
    /// VDSTaskResultNotSuccessException: ".
    /// </summary>
    public class VDSTaskResultNotSuccessException : VDSGenericException
    {
        protected VDSTaskResultNotSuccessException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public VDSTaskResultNotSuccessException(Exception baseException) : base("VDSTaskResultNotSuccessException: ", baseException)
        {
        }

        public VDSTaskResultNotSuccessException(string errorStr) : base("VDSTaskResultNotSuccessException: " + errorStr)
        {
        }
    }
}
