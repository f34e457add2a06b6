/*
 * Defines a family of serializable exceptions rooted in IRSGenericException, which derives from
 * VDSExceptionBase, with IRSErrorException as a second tier that most specific failures derive
 * from. Each string constructor prepends its class-name prefix and then calls its parent's string
 * constructor, so the prefixes pile up from the most general down to the most specific.
 * Constructors that wrap an inner exception instead pass one fixed prefix through
 * IRSGenericException(string, Exception), which does not add its own. Each class has a protected
 * serialization constructor that chains to the base.
 */
using System;
using System.Runtime.Serialization;

namespace VdsBroker
{
    /// <summary>
    /// The root of the family; its string constructor adds "IRSGenericException: " in front of
    /// whatever its subclasses pass up, and a null errorStr yields just that prefix, since C#
    /// treats null as empty in concatenation.
    /// </summary>
    [Serializable]
    public class IRSGenericException : VDSExceptionBase
    {
        /// <summary>
        /// Deserialization of a [Serializable] exception goes through this constructor, so every
        /// subclass chains to it with the same arguments.
        /// </summary>
        protected IRSGenericException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Passes the message on without a prefix, which lets the Exception-taking constructors of
        /// subclasses choose their own prefix while keeping the inner exception.
        /// </summary>
        public IRSGenericException(string message, Exception baseException)
            : base(message, baseException)
        {
        }

        public IRSGenericException(Exception baseException)
            : base("IRSGenericException: ", baseException)
        {
        }

        public IRSGenericException(string errorStr)
            : base("IRSGenericException: " + errorStr)
        {
        }
    }

    /// <summary>
    /// A string passes through two prefixes: new IRSErrorException("x") ends up with the text
    /// "IRSGenericException: IRSErrorException: x".
    /// </summary>
    [Serializable]
    public class IRSErrorException : IRSGenericException
    {
        protected IRSErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Goes through the unprefixed (string, Exception) path, so the message is just
        /// "IRSErrorException: " and the detail stays in the inner exception.
        /// </summary>
        public IRSErrorException(Exception baseException)
            : base("IRSErrorException: ", baseException)
        {
        }

        public IRSErrorException(string errorStr)
            : base("IRSErrorException: " + errorStr)
        {
        }
    }

    /// <summary>
    /// Adds no prefix of its own, so the parameterless form gives "IRSGenericException:
    /// IRSErrorException: SpmStart failed".
    /// </summary>
    [Serializable]
    public class IrsSpmStartFailedException : IRSErrorException
    {
        protected IrsSpmStartFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IrsSpmStartFailedException(Exception baseException)
            : base(baseException)
        {
        }

        public IrsSpmStartFailedException(string errorStr)
            : base(errorStr)
        {
        }

        public IrsSpmStartFailedException()
            : this("SpmStart failed")
        {
        }
    }

    /// <summary>
    /// Same shape as IrsSpmStartFailedException: its default text also passes through the two
    /// inherited prefixes.
    /// </summary>
    [Serializable]
    public class IrsOperationFailedNoFailoverException : IRSErrorException
    {
        protected IrsOperationFailedNoFailoverException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IrsOperationFailedNoFailoverException(Exception baseException)
            : base(baseException)
        {
        }

        public IrsOperationFailedNoFailoverException(string errorStr)
            : base(errorStr)
        {
        }

        public IrsOperationFailedNoFailoverException()
            : this("Operation failed No failover will be performed")
        {
        }
    }

    /// <summary>
    /// Adds no prefix of its own: both the string and the Exception constructors pass straight to
    /// IRSErrorException.
    /// </summary>
    [Serializable]
    public class IRSErrorImageNotExistException : IRSErrorException
    {
        protected IRSErrorImageNotExistException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IRSErrorImageNotExistException(Exception baseException)
            : base(baseException)
        {
        }

        public IRSErrorImageNotExistException(string errorStr)
            : base(errorStr)
        {
        }
    }

    /// <summary>
    /// Same pass-through pattern, so its messages look the same as a plain IRSErrorException; only
    /// the type tells them apart.
    /// </summary>
    [Serializable]
    public class IrsErrorIrsDbMissing : IRSErrorException
    {
        protected IrsErrorIrsDbMissing(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IrsErrorIrsDbMissing(Exception baseException)
            : base(baseException)
        {
        }

        public IrsErrorIrsDbMissing(string errorStr)
            : base(errorStr)
        {
        }
    }

    /// <summary>
    /// Also a pass-through subclass with no prefix of its own.
    /// </summary>
    [Serializable]
    public class IrsErrorImportCandidateMissing : IRSErrorException
    {
        protected IrsErrorImportCandidateMissing(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IrsErrorImportCandidateMissing(Exception baseException)
            : base(baseException)
        {
        }

        public IrsErrorImportCandidateMissing(string errorStr)
            : base(errorStr)
        {
        }
    }

    /// <summary>
    /// Derives directly from IRSGenericException, so new IRSProtocolException("x") gives
    /// "IRSGenericException: IRSProtocolException: x", while the Exception form gives just
    /// "IRSProtocolException: ".
    /// </summary>
    [Serializable]
    public class IRSProtocolException : IRSGenericException
    {
        protected IRSProtocolException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IRSProtocolException(Exception baseException)
            : base("IRSProtocolException: ", baseException)
        {
        }

        public IRSProtocolException(string errorStr)
            : base("IRSProtocolException: " + errorStr)
        {
        }
    }

    /// <summary>
    /// Built like IRSProtocolException, one level below the root, with its own name as the prefix.
    /// </summary>
    [Serializable]
    public class IRSNetworkException : IRSGenericException
    {
        protected IRSNetworkException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IRSNetworkException(Exception baseException)
            : base("IRSNetworkException: ", baseException)
        {
        }

        public IRSNetworkException(string errorStr)
            : base("IRSNetworkException: " + errorStr)
        {
        }
    }

    /// <summary>
    /// Its string constructor adds a third prefix, as in "IRSGenericException: IRSErrorException:
    /// IRSNonOperationalException: x", but its Exception constructor adds none, so that message
    /// reads only "IRSErrorException: ".
    /// </summary>
    [Serializable]
    public class IRSNonOperationalException : IRSErrorException
    {
        protected IRSNonOperationalException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IRSNonOperationalException(Exception baseException)
            : base(baseException)
        {
        }

        public IRSNonOperationalException(string errorStr)
            : base("IRSNonOperationalException: " + errorStr)
        {
        }

    }

    /// <summary>
    /// Uses the same three-prefix string form and the same unnamed Exception form as
    /// IRSNonOperationalException.
    /// </summary>
    [Serializable]
    public class IRSNoMasterDomainException : IRSErrorException
    {
        protected IRSNoMasterDomainException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IRSNoMasterDomainException(Exception baseException)
            : base(baseException)
        {
        }

        public IRSNoMasterDomainException(string errorStr)
            : base("IRSNoMasterDomainException: " + errorStr)
        {
        }

    }

    /// <summary>
    /// Follows the IRSNonOperationalException pattern: a three-level prefix for strings, and
    /// "IRSErrorException: " when wrapping an exception.
    /// </summary>
    [Serializable]
    public class IRSStoragePoolStatusException : IRSErrorException
    {
        protected IRSStoragePoolStatusException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IRSStoragePoolStatusException(Exception baseException)
            : base(baseException)
        {
        }

        public IRSStoragePoolStatusException(string errorStr)
            : base("IRSStoragePoolStatusException: " + errorStr)
        {
        }

    }

    /// <summary>
    /// Sits directly under the root like IRSProtocolException, so its string messages carry two
    /// prefixes.
    /// </summary>
    [Serializable]
    public class IRSUnicodeArgumentException : IRSGenericException
    {
        protected IRSUnicodeArgumentException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IRSUnicodeArgumentException(Exception baseException)
            : base("IRSUnicodeArgumentException: ", baseException)
        {
        }

        public IRSUnicodeArgumentException(string errorStr)
            : base("IRSUnicodeArgumentException: " + errorStr)
        {
        }
    }
}
