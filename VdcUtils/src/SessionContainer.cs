using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace VdcUtils
{
    /// <summary>
    /// Process-wide store of per-session values (the signed-in VdcUser and the like). The session of a
    /// call without an id is the WCF session of the current operation, or the process's own outside WCF.
    /// </summary>
    public class SessionContainer
    {
        static readonly SessionContainer sInstance = new SessionContainer();
        readonly Dictionary<string, Dictionary<string, object>> mSessions = new Dictionary<string, Dictionary<string, object>>();

        public static SessionContainer Instance
        {
            get { return sInstance; }
        }

        /// <summary>
        /// The backend this process's sessions are bound to (set by the frontend when it connects).
        /// </summary>
        public ISession Director { get; set; }

        static string CurrentSessionId
        {
            get
            {
                OperationContext context = OperationContext.Current;
                return context != null && context.SessionId != null ? context.SessionId : string.Empty;
            }
        }

        /// <summary>
        /// The ASP.NET session of the current web request, or null outside one. Reached by
        /// reflection, so that hosts without System.Web (PowerShell 7) never load it.
        /// </summary>
        static object CurrentWebSession
        {
            get
            {
                Type contextType = Type.GetType("System.Web.HttpContext, System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false);
                object context = contextType == null ? null : contextType.GetProperty("Current").GetValue(null, null);
                return context == null ? null : context.GetType().GetProperty("Session").GetValue(context, null);
            }
        }

        public object GetData(string key)
        {
            object webSession = CurrentWebSession;
            if (webSession != null)
            {
                return webSession.GetType().GetProperty("Item", new Type[] { typeof(string) }).GetValue(webSession, new object[] { key });
            }
            return GetData(CurrentSessionId, key);
        }

        public object GetData(string sessionId, string key)
        {
            lock (mSessions)
            {
                Dictionary<string, object> session;
                object value;
                if (mSessions.TryGetValue(sessionId ?? string.Empty, out session) && session.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
        }

        public void SetData(string key, object value)
        {
            object webSession = CurrentWebSession;
            if (webSession != null)
            {
                webSession.GetType().GetProperty("Item", new Type[] { typeof(string) }).SetValue(webSession, value, new object[] { key });
                return;
            }
            SetData(CurrentSessionId, key, value);
        }

        public void SetData(string sessionId, string key, object value)
        {
            lock (mSessions)
            {
                Dictionary<string, object> session;
                if (!mSessions.TryGetValue(sessionId ?? string.Empty, out session))
                {
                    session = new Dictionary<string, object>();
                    mSessions.Add(sessionId ?? string.Empty, session);
                }
                session[key] = value;
            }
        }
    }
}
