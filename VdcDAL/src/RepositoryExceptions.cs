using System;

namespace VdcDAL
{
    /// <summary>
    /// A database command of a repository failed; the repositories turn each SqlException into one of
    /// the kinds below (callers in the business layer catch this base type).
    /// </summary>
    [Serializable]
    public class RepositoryException : Exception
    {
        public RepositoryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Any database error that is not a validation or concurrency error raised by a procedure.
    /// </summary>
    [Serializable]
    public class RepositoryFailureException : RepositoryException
    {
        public RepositoryFailureException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }
    }

    /// <summary>
    /// A procedure refused a value; PropertyName is the business entity property it maps to.
    /// </summary>
    [Serializable]
    public class RepositoryValidationException : RepositoryException
    {
        public RepositoryValidationException(string propertyName, string message, Exception innerException)
            : base(message, innerException)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }

    /// <summary>
    /// The row was changed by someone else since it was read.
    /// </summary>
    [Serializable]
    public class ConcurrencyViolationException : RepositoryException
    {
        public ConcurrencyViolationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
