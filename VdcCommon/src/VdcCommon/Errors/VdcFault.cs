/*
 * Carries an error across a data-contract boundary as a message, a numeric code, a session ID and
 * the messages of every nested inner exception, outermost first. The code stays -1 unless the
 * VdcBllErrors constructor replaces both the message and the code with the enum's name and value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VdcCommon.Errors
{
    [DataContract]
    public class VdcFault
    {
        private int _errorCode;

        public VdcFault(Exception ex, VdcBllErrors errorCode)
            : this(ex)
        {
            // Overrides the exception message set by the chained constructor, while Details still
            // holds the inner exception messages.
            Message = errorCode.ToString();
            ErrorCode = (int)errorCode;
        }

        public VdcFault(Exception ex)
        {
            _errorCode = -1;
            Message = ex.Message;
            Details = getInnerException(ex);
        }

        public VdcFault()
        {
            _errorCode = -1;
        }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string SessionID { get; set; }

        [DataMember]
        public List<string> Details { get; set; }

        private static List<string> getInnerException(Exception ex)
        {
            List<string> exceptions = new List<string>();

            while (ex.InnerException != null)
            {
                exceptions.Add(ex.InnerException.Message);
                ex = ex.InnerException;
            }
            return exceptions;
        }

        [DataMember]
        public int ErrorCode
        {
            get
            {
                return _errorCode;
            }
            set
            {
                _errorCode = value;
            }
        }
    }
}
