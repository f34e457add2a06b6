/*
 * Keeps one process-wide table that maps ASP.NET session IDs to QUserContext entries, each holding
 * a user id, a last-action time and a validity flag. Request code calls ValidateUser, which
 * registers the current session's user through AddCurrentUser if needed and refreshes the entry's
 * last-action time. RemoveCurrentUser and InvalidateUserById only mark entries invalid, so the
 * next ValidateUser for that session returns false. A thread started by the constructor wakes each
 * minute, drops entries idle longer than the timeout, and logs their users out through the
 * backend.
 */
using System;
using System.Collections.Generic;
using System.Web;
using VdcCommon.Users;
using VdcCommon.VdcAction;
using VdcUtils;
using WebUtils;
using System.Threading;

namespace TalmeNo.WebUtils
{
    public class LoginManager   
    {        
        public static string OfflineText = "Offline";
        public static string OnlineText = "Online";
        /// <summary>
        /// The instance is created when the type is first initialized. If no request with a session
        /// is running at that moment, the timeout falls back to 20 minutes.
        /// </summary>
        private static readonly LoginManager _instance = new LoginManager();

        private readonly Dictionary<string, QUserContext> users;
        private readonly Thread thread;
        private readonly int loginTimeout;

        /// <summary>
        /// Milliseconds in one minute: 60000.
        /// </summary>
        private const int MINUTE = 1000 * 60; 

        private LoginManager()
            : base()
        {
            this.users = new Dictionary<string, QUserContext>();
            if (HttpContext.Current != null && HttpContext.Current.Session != null)
            {
                // Session.Timeout is given in minutes, which matches the AddMinutes call in
                // CleanMandatoryUsers.
                this.loginTimeout = HttpContext.Current.Session.Timeout;
            }
            else
            {
                this.loginTimeout = 20;
            }
            this.thread = new Thread(new ThreadStart(this.CleanUsersThread));
            this.thread.Start();
        }

        public static LoginManager Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// The loop has no exit condition. An exception in one pass is logged and the loop simply
        /// sleeps again.
        /// </summary>
        private void CleanUsersThread()
        {
            while (true)
            {
                try
                {
                    //wait one minute!
                    System.Threading.Thread.Sleep(MINUTE);
                    //clean Users
                    CleanMandatoryUsers();
                }
                catch (Exception ex)
                {
                    VdcUtils.QLogger.Instance.Error(ex.Message);
                }
            }
        }

        public void CleanMandatoryUsers()
        {
            List<string> splist = new List<string>();
            // For example, with a 20-minute timeout at 10:30 the cutoff is 10:10. An entry last
            // active at 10:05 is removed, and one active at 10:15 is kept.
            DateTime dt = DateTime.Now.AddMinutes(-this.loginTimeout);
            // Expired ids are collected first because removing from a Dictionary while enumerating
            // its Keys throws InvalidOperationException.
            foreach (string sessionId in this.users.Keys)
            {
                QUserContext tempUserContext = this.users[sessionId];
                if (tempUserContext.LastAction < dt)
                {
                    splist.Add(sessionId);
                }
            }

            foreach (string sp in splist)
            {
                lock(this)
                {
                    // The lookup is repeated under the lock because the entry may have changed
                    // since the first pass.
                    if (this.users.ContainsKey(sp))
                    {
                    QUserContext qsc = this.users[sp];
                    // The entry is removed before the backend logout, so a failed logout still
                    // leaves the session dropped.
                    this.users.Remove(sp);

                    LogoutUserParameters lup = null;
                    if (qsc != null)
                    {
                        lup = new LogoutUserParameters(qsc.UserId);
                        lup.SessionId = sp;
                        try
                        {
                            VdcUtils.QLogger.Instance.InfoFormat("LoginManager::CleanMandatoryUsers: Marking user {0} as invalid - Session Ended.", qsc.UserId);
                            ActionsGeneral.RunAFrontendAction(VdcActionType.LogoutUser, (VdcActionParametersBase)lup);
                        }
                        catch (Exception ex)
                        {
                            VdcUtils.QLogger.Instance.Error(string.Format("LoginManager::CleanMandatoryUsers: Logging out user {0} (due to session end) threw an exception.", qsc.UserId), ex);
                        }
                    }
                    else
                    {
                        VdcUtils.QLogger.Instance.WarnFormat("LoginManager::CleanMandatoryUsers: user in session {0} (that has ended) is null - cannot logout a null user.", sp);
                    }
                }
            }
        }     
        }  

        public void RemoveCurrentUser()
        {
            string sessionId = HttpContext.Current.Session.SessionID;
            if ((sessionId != null) && this.users.ContainsKey(sessionId))
            {
                QUserContext user = this.users[sessionId];
                if (user != null)
                {
                    user.IsValid = false;
                }

            }
        }

        /// <summary>
        /// Marks every session entry that belongs to the given user id invalid, not just the
        /// current one.
        /// </summary>
        public void InvalidateUserById(Guid id)
        {
            foreach (QUserContext quc in this.users.Values)
            {
                if ((quc.UserId == id) && this.users.ContainsKey(quc.SessionId))
                {
                    QUserContext user = this.users[quc.SessionId];
                    if (user != null)
                    {
                        user.IsValid = false;
                    }

                }

            }
        }

        /// <summary>
        /// A bool maps to "Online" or "Offline". A DateTime is formatted like "Mar 05, 14:07", with
        /// the month name taken from the current culture. Any other value gives an empty string.
        /// </summary>
        public string LoginTypeToString(object time)
        {
            if (time is bool)
            {
                if (!(bool)time)
                    return OfflineText;
                return OnlineText;
            }else if(time is DateTime)
            {
                return ((DateTime)time).ToString("MMM dd, HH:mm");
            }
            return string.Empty;
        }

        /// <summary>
        /// Nothing is added when the session holds no VdcUser. The indexer assignment replaces any
        /// existing entry for the same session id.
        /// </summary>
        public void AddCurrentUser()
        {
            VdcUser user = HttpContext.Current.Session[CommonWebConf.SessionVdcUser] as VdcUser;
            string sessionId = HttpContext.Current.Session.SessionID;
            if (user != null)
            {
                QUserContext quc = new QUserContext(HttpContext.Current.Session.SessionID, user.UserId);
                lock (this)
                {
                    users[sessionId] = quc;
                }
            }
        }

        /// <summary>
        /// Returns the dictionary's live key view, not a copy.
        /// </summary>
        public IEnumerable<string> GetAllSessionIDs()
        {
            return users.Keys;
        }

        /// <summary>
        /// Example: session "abc" is unknown and holds user U, so AddCurrentUser adds ("abc", U). A
        /// call with id U then refreshes LastAction and returns IsValid, while a call with any
        /// other id returns false without refreshing.
        /// </summary>
        public bool ValidateUser(string sessionId, Guid id)
        {
            if (!users.ContainsKey(sessionId))
            {
                AddCurrentUser();
            }

            if (!users.ContainsKey(sessionId))
            {
                //no user Added
                return false;
            }

            QUserContext userContext = users[sessionId];

            if (userContext.UserId != id)
            {
                //other user
                return false;
            }

            userContext.LastAction = DateTime.Now;

            return userContext.IsValid;
        }
    }
}
