/*
 * Lets one instance at a time claim a key, so that other instances with the same key are refused
 * until the claim lapses. The key is the subclass's Key, with ObjectId appended when ObjectId is
 * set. Legal does all the work against two static dictionaries that every subclass shares under
 * one static lock: one maps each key to the instance that claimed it, and the other to when that
 * key was last checked. Setting EndTime also switches the check on.
 */
using System;
using System.Collections.Generic;

namespace VdcDAL.DbBroker.AuditLogHandling
{
    [Serializable]
    public abstract class TimeoutBase
    {
        /// <summary>
        /// Minutes a claim stays live after its last check.
        /// </summary>
        private const double _delayCheck = 2;
        string mObjectId = string.Empty;
        private static Dictionary<string, TimeoutBase> mHandler = new Dictionary<string, TimeoutBase>();
        private static Dictionary<string, DateTime> _lastCheckTimers = new Dictionary<string, DateTime>();
        private static object mLock = new object();

        protected abstract string Key { get; }

        private bool mUseTimeout;
        public bool UseTimout
        {
            get
            {
                return mUseTimeout;
            }
            set
            {
                mUseTimeout = value;
            }
        }

        private DateTime mEndTime;

        public DateTime EndTime
        {
            get
            {
                return mEndTime;
            }
            set
            {
                mUseTimeout = true;
                mEndTime = value;
            }
        }

        /// <summary>
        /// With Key "A" and ObjectId "7" this gives "A_7"; with an empty ObjectId it gives just
        /// "A".
        /// </summary>
        private string keyForCheck
        {
            get
            {
                if (ObjectId != string.Empty)
                    return string.Format("{0}_{1}", Key, ObjectId);
                else
                    return Key;
            }
        }
        public string ObjectId
        {
            get
            {
                return mObjectId;
            }
            set
            {
                mObjectId = value;
            }
        }

        /// <summary>
        /// Returns false while keyForCheck has a claim that was checked less than two minutes ago.
        /// If the stored claimant's EndTime, not this instance's, is still ahead, the check time is
        /// refreshed; once it has passed, both entries are dropped. Otherwise this instance claims
        /// the key and gets true. Example: a claim at minute 0 with EndTime at minute 5, and one
        /// call per minute. Calls 1 to 4 get false. Call 5 drops the claim and still gets false.
        /// Call 6 claims the key and gets true.
        /// </summary>
        public bool Legal
        {
            get
            {
                bool retVal = true;
                if (UseTimout)
                {
                    lock (mLock)
                    {
                        TimeoutBase timeoutObj = null;
                        if (mHandler.TryGetValue(keyForCheck, out timeoutObj) &&
                            _lastCheckTimers.ContainsKey(keyForCheck) &&
                            DateTime.Compare(_lastCheckTimers[keyForCheck].AddMinutes(_delayCheck), DateTime.Now) > 0)
                        {
                            if (DateTime.Now < timeoutObj.EndTime)
                            {
                                _lastCheckTimers[keyForCheck] = DateTime.Now;                           
                            }
                            else
                            {
                                mHandler.Remove(keyForCheck);
                                _lastCheckTimers.Remove(keyForCheck);
                            }
                            retVal = false;
                        }
                        else
                        {
                            _lastCheckTimers[keyForCheck] = DateTime.Now;
                            mHandler[keyForCheck] = this;
                        }
                    }
                }

                return retVal;
            }
        }
    }
}
