using System;
using System.Runtime.Serialization;

namespace VdcCommon.VDSCommands
{
    /// <summary>
    /// The answer of a power management status check: the power state the agent gave ("on",
    /// "off", or anything else when the check failed) and its message.
    /// </summary>
    [DataContract]
    public class FenceStatusReturnValue
    {
        [DataMember]
        private readonly string _status;

        [DataMember]
        private readonly string _message;

        public FenceStatusReturnValue(string status, string message)
        {
            _status = status;
            _message = message;
        }

        public string Status
        {
            get { return _status; }
        }

        public string Message
        {
            get { return _message; }
        }

        /// <summary>
        /// The check succeeded when the agent reported a power state, on or off.
        /// </summary>
        public bool IsSucceeded
        {
            get
            {
                string status = _status == null ? string.Empty : _status.ToLower();
                return status == "on" || status == "off";
            }
        }

        public override string ToString()
        {
            return IsSucceeded ? string.Format("Test Succeeded, Host Status is: {0}", _status) : string.Format("Test Failed, {0}", _message);
        }
    }
}
