using System;
using System.Runtime.Serialization;

namespace VdcCommon.AsyncTasks
{
    [Serializable]
    [DataContract]
    public class AsyncTaskStatus
    {
        public AsyncTaskStatus()
        {

        }

        public AsyncTaskStatus(AsyncTaskStatusEnum status)
        {
            this.Status = status;
        }

        [DataMember]
        public AsyncTaskStatusEnum Status { get; set; }
        [DataMember]
        public AsyncTaskResultEnum Result { get; set; }
        /// <summary>
        /// Exception is a DataMember, so the exception object itself must be serializable for this
        /// status to cross the wire.
        /// </summary>
        [DataMember]
        public Exception Exception { get; set; }

        /// <summary>
        /// The default is String.Empty, but deserialization does not run field initializers. A
        /// received instance can therefore hold null here, which the getter treats the same as
        /// empty.
        /// </summary>
        [DataMember]
        private string _message = String.Empty;
        /// <summary>
        /// Returns empty while the task runs or after it ends successfully, even if a message was
        /// set. Otherwise the lookup order is the stored message, then the exception message, then
        /// a generic text.
        /// </summary>
        public string Message {
            get
            {
                if ((TaskIsRunning || TaskEndedSuccessfully))
                {
                    return String.Empty;
                }
                else if (String.IsNullOrEmpty(_message))
                {
                    if (Exception == null || (String.IsNullOrEmpty(Exception.Message))) { return "Asynchronous Task unknown error"; }
                    else return Exception.Message;  //If no message - Use the exception. if no exception, invent generic message.
                }
                else return _message; //The message was set, return it.
            }
            set
            {
                _message = value;
            }
        }


        /// <summary>
        /// helper method to determine the task has not yet finished
        /// </summary>
        public bool TaskIsRunning
        {
            get
            {
                // Every status other than finished or unknown counts as running, including init
                // and aborting.
                return (this.Status != AsyncTaskStatusEnum.finished &&
                    this.Status != AsyncTaskStatusEnum.unknown);
            }
        }

        /// <summary>
        /// This method will indicate whether the task is in unusual state and is either finished
        /// before it started or currently being aborted.
        /// </summary>
        public bool TaskIsInUnusualState
        {
            get
            {
                // Finished is both "not running" and "unusual", so the two flags can be true
                // together for a finished task.
                return (this.Status == AsyncTaskStatusEnum.finished || this.Status == AsyncTaskStatusEnum.init || this.Status == AsyncTaskStatusEnum.aborting);
            }
        }

        /// <summary>
        /// helper method to determine the task completed without any errors
        /// </summary>
        public bool TaskEndedSuccessfully
        {
            get
            {
                // All three conditions must hold. A finished task with a success result but a
                // non-null Exception does not count as successful.
                return (this.Status == AsyncTaskStatusEnum.finished &&
                    this.Result == AsyncTaskResultEnum.success &&
                    this.Exception == null);
            }
        }
    }
}
