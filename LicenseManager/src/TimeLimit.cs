/*
 * Holds a license's time status and its remaining time, and is marked serializable. RemainingDays
 * gives whole days, truncated, so 2 days and 20 hours reports 2. IsValid is true only for the
 * evaluation, product and end-of-support statuses.
 */
using System;

namespace LicenseManager
{
    [Serializable]
    public class TimeLimit
    {
        private TimeLimitStatus _status;
        private TimeSpan _remainingTime;

        public TimeLimitStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public int RemainingDays
        {
            get { return _remainingTime.Days; }
        }

        public TimeLimit(TimeLimitStatus status, TimeSpan remainingTime)
        {
            _status = status;
            _remainingTime = remainingTime;
        }

        public bool IsValid()
        {
            return (_status == TimeLimitStatus.IN_EVALUATION ||
                    _status == TimeLimitStatus.PRODUCT ||
                    _status == TimeLimitStatus.END_OF_SUPPORT);
        }
    }
}
