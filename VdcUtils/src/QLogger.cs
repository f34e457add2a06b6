/*
 * Provides one shared logging object for the whole process. Instance creates the QLogger on first
 * use, and the private constructor fetches a log4net ILog from LogManager. Every method forwards
 * its arguments unchanged to the ILog method of the same name.
 */
using System;
using log4net;

namespace VdcUtils
{
    public class QLogger
    {
        /// <summary>
        /// Static, but assigned only by the constructor, so it is set once Instance has been read;
        /// callers can reach the methods only through Instance.
        /// </summary>
        static volatile ILog sLog = null;
        static object syncObj = new Object();
        static volatile QLogger sLogger = null;

        public static QLogger Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both saw null from building two
                // loggers. volatile makes the published reference visible to other threads.
                if (sLogger == null)
                {
                    lock (syncObj)
                    {
                        if (sLogger == null)
                        {
                            sLogger = new QLogger();
                        }
                    }
                }
                return sLogger;
            }
        }

        // only this class can create this instance
        private QLogger()
        {
            sLog = LogManager.GetLogger("");
        }

        public void Debug(string msg)
        {
            sLog.Debug(msg);
        }

        public void Debug(object message, Exception exception)
        {
            sLog.Debug(message, exception);
        }

        /// <summary>
        /// msg goes to log4net as a format string with no arguments, so any braces in it are
        /// treated as format syntax.
        /// </summary>
        public void DebugFormat(string msg)
        {
            sLog.DebugFormat(msg);
        }

        public void DebugFormat(string format, params object[] args)
        {
            sLog.DebugFormat(format, args);
        }

        public void Error(object message)
        {
            sLog.Error(message);
        }

        public void Error(object message, Exception exception)
        {
            sLog.Error(message, exception);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            sLog.ErrorFormat(format, args);
        }

        public void Fatal(object message)
        {
            sLog.Fatal(message);
        }

        public void Fatal(object message, Exception exception)
        {
            sLog.Fatal(message, exception);
        }

        public void FatalFormat(string format, params object[] args)
        {
            sLog.FatalFormat(format, args);
        }

        public void Info(object message)
        {
            sLog.Info(message);
        }

        public void Info(object message, Exception exception)
        {
            sLog.Info(message, exception);
        }

        public void InfoFormat(string format, params object[] args)
        {
            sLog.InfoFormat(format, args);
        }

        public void Warn(object message)
        {
            sLog.Warn(message);
        }

        public void Warn(object message, Exception exception)
        {
            sLog.Warn(message, exception);
        }

        public void WarnFormat(string format, params object[] args)
        {
            sLog.WarnFormat(format, args);
        }
    }
}
