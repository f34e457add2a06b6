/*
 * Exception type for the database layer, derived from ApplicationException. The two constructors
 * that supply a message both start it with the same fixed label. The protected constructor lets
 * the runtime rebuild the exception during deserialization.
 */
using System;

namespace VdcDAL.DbBroker
{
    [Serializable]
    public class DBFacadException : System.ApplicationException
    {
        //////////////////////////////////////////////////////////////////////
        //Constructors
        protected DBFacadException(
               System.Runtime.Serialization.SerializationInfo info,
               System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public DBFacadException()
        {
        }
        /// <summary>
        /// Keeps the given exception as the inner exception. The message is only the label, with
        /// nothing appended.
        /// </summary>
        public DBFacadException(System.Exception baseException)
            : base("DBFacadException: ", baseException)
        {
        }

        public DBFacadException(string errorStr)
            : base("DBFacadException: " + errorStr)
        {
        }
    }
}
