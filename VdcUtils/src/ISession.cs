using System;
using System.ServiceModel;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;

namespace VdcUtils
{
    /// <summary>
    /// WCF contract for storing values in a session; values cross the wire, so they must be
    /// serializable.
    /// </summary>
    [ServiceContract]
    public interface ISession
    {
        /// <summary>
        /// Sets a value in the session.
        /// </summary>
        /// <param name="sessionId">The session's id</param>
        /// <param name="key">the object key</param>
        /// <param name="value">the object to store in the session</param>
        [OperationContract]
        void SetSessionDataBySessionId(string sessionId,string key,object value);

        /// <summary>
        /// Sets a value in the session.
        /// </summary>
        /// <param name="key">the object key</param>
        /// <param name="value">the object to store in the session</param>
        [OperationContract]
        void SetSessionData(string key, Object value);
    }
}
