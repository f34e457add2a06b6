/*
 * Holds the state kept for one user session: a session id and user id fixed at construction, plus
 * a last-action time and a validity flag that callers can update. A new context starts valid, with
 * its last action set to the local current time.
 */
using System;

namespace TalmeNo.WebUtils
{
    public class QUserContext
    {
        private DateTime _lastAction;
        private bool _isValid;
        private readonly Guid _userId;
        private readonly string _sessionId;

        public QUserContext(string sessionId, Guid userId)
        {
            _sessionId = sessionId;
            _userId = userId;
            _isValid = true;
            _lastAction = DateTime.Now;
        }

        public DateTime LastAction
        {
            get { return _lastAction; }
            set { _lastAction = value; }
        }

        public Guid UserId
        {
            get { return _userId; }
        }

        public string SessionId
        {
            get { return _sessionId; }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }
    }
}
