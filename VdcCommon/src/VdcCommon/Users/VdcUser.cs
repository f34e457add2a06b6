/*
 * Holds a user's id, name, password, domain, browser, group names and first and last names as a
 * serializable data contract. Each property reads and writes its own private field. The three
 * constructors fill the fields from a directory user, leave them all unset, or set only the id,
 * name and domain.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using VdcDAL;

namespace VdcCommon.Users
{
    [Serializable]
    [DataContract]
    public class VdcUser : IVdcUser
    {
        /// <summary>
        /// Copies the AdUser values across when the object is built. Group feeds GroupNames and
        /// Name feeds FirstName, and Browser is left unset.
        /// </summary>
        public VdcUser(AdUser adUser)
        {
            mUserName = adUser.UserName;
            mUserId = adUser.UserId;
            mPassword = adUser.Password;
            mDomainControler = adUser.DomainControler;
            mGroupNames = adUser.Group;
            mFirstName = adUser.Name;
            mSurName = adUser.SurName;
        }
        public VdcUser() { }

        /// <summary>
        /// Sets only the id, user name and domain, so password, browser, groups and names stay
        /// null.
        /// </summary>
        public VdcUser(Guid userId, String userName, String domain)
        {
            mUserId = userId;
            mUserName = userName;
            mDomainControler = domain;
        }

        /// <summary>
        /// The DataMember attributes sit on the private fields rather than on the properties, so
        /// serialization reads and writes these fields directly.
        /// </summary>
        [DataMember]
        private Guid mUserId;
        [DataMember]
        private string mUserName;
        [DataMember]
        private string mPassword;
        [DataMember]
        private string mDomainControler;
        /// <summary>
        /// No constructor fills this field; it changes only through the Browser setter or through
        /// deserialization.
        /// </summary>
        [DataMember]
        private string mBrowser;
        [DataMember]
        private string mGroupNames;
        [DataMember]
        private string mFirstName;
        [DataMember]
        private string mSurName;

        public string UserName
        {
            get { return mUserName; }
            set { mUserName = value; }
        }

        public string Password
        {
            get { return mPassword; }
            set { mPassword = value; }
        }

        public Guid UserId
        {
            get { return mUserId; }
            set { mUserId = value; }
        }

        public string DomainControler
        {
            get { return mDomainControler; }
            set { mDomainControler = value; }
        }

        public string Browser
        {
            get { return mBrowser; }
            set { mBrowser = value; }
        }

        public string GroupNames
        {
            get { return mGroupNames; }
            set { mGroupNames = value; }
        }

        public string FirstName
        {
            get { return mFirstName; }
            set { mFirstName = value; }
        }

        public string SurName
        {
            get { return mSurName; }
            set { mSurName = value; }
        }
    }
}
