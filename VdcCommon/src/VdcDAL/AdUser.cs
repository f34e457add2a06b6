/*
 * Holds a directory user's account data as a mutable object that can go through data-contract or
 * binary serialization: credentials, contact details, account-state flags and a map of group names
 * to group ids. Every property is a plain get/set over its own field, except Group, which flattens
 * the group names into one comma-separated string. For queries the object identifies itself by
 * UserId and reports no changeable properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VdcCommon.VdcQueries;

namespace VdcDAL
{
    [Serializable, DataContract]
    public class AdUser : IVdcQueryable, IRegisterQueryUpdatedData
    {
        private Guid mUserId;
        /// <summary>
        /// The field itself is the data member, so the group map is serialized even though the
        /// Groups property has no DataMember attribute.
        /// </summary>
        [DataMember]
        private Dictionary<string, Guid> mGroups;
        private string mUserName;
        private string mPassword;
        private string mDomainControler;
        private string mName;
        private string mSurName;
        private string mDepartment;
        private string mTitle;
        private string mPhoneNumber;
        private string mHomeDirectory;
        private string mHomeDrive;
        private string mEmail;
        //Represents whether the user's password is expired
        private bool _passwordExpired;
        //Represents whether the user's account is locked or disabled
        private bool _lockedOrDisabled;
        private string mOrganizationalUnit;


        /// <summary>
        /// Sets only the id (Guid.Empty) and an empty group map, leaving every string null and both
        /// flags false, so Group returns an empty string on a fresh object.
        /// </summary>
        public AdUser()
        {
            mUserId = Guid.Empty;
            mGroups = new Dictionary<string, Guid>();
        }

        /// <summary>
        /// Sets only the four login-related fields; descriptive fields such as Name or Email stay
        /// null until assigned.
        /// </summary>
        public AdUser(string userName, string password, Guid userId,
            string domainControler)
        {
            mUserName = userName;
            mPassword = password;
            mUserId = userId;
            mDomainControler = domainControler;
            mGroups = new Dictionary<string, Guid>();
        }

        [DataMember]
        public String UserName
        {
            get { return mUserName; }
            set { mUserName = value; }
        }

        [DataMember]
        public String Password
        {
            get { return mPassword; }
            set { mPassword = value; }
        }

        [DataMember]
        public Guid UserId
        {
            get { return mUserId; }
            set { mUserId = value; }
        }

        [DataMember]
        public String DomainControler
        {
            get { return mDomainControler; }
            set { mDomainControler = value; }
        }

        [DataMember]
        public String Name
        {
            get { return mName; }
            set { mName = value; }
        }

        [DataMember]
        public String SurName
        {
            get { return mSurName; }
            set { mSurName = value; }
        }
        [DataMember]
        public String Department
        {
            get { return mDepartment; }
            set { mDepartment = value; }
        }
        [DataMember]
        public String Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }

        [DataMember]
        public String PhoneNumber
        {
            get { return mPhoneNumber; }
            set { mPhoneNumber = value; }
        }

        [DataMember]
        public String HomeDirectory
        {
            get { return mHomeDirectory; }
            set { mHomeDirectory = value; }
        }

        [DataMember]
        public String HomeDrive
        {
            get { return mHomeDrive; }
            set { mHomeDrive = value; }
        }

        [DataMember]
        public String Email
        {
            get { return mEmail; }
            set { mEmail = value; }
        }

        [DataMember]
        public bool PasswordExpired
        {
            get { return _passwordExpired; }
            set { _passwordExpired = value; }
        }

        [DataMember]
        public bool LockedOrDisabled
        {
            get { return _lockedOrDisabled; }
            set { _lockedOrDisabled = value; }
        }

        /// <summary>
        /// Replaces the map wholesale; if null is assigned, the Group getter throws a
        /// NullReferenceException when it reads Count.
        /// </summary>
        public Dictionary<string, Guid> Groups
        {
            get { return mGroups; }
            set { mGroups = value; }
        }

        public String Group
        {
            get
            {
                // Copies the keys into an array sized from Count, then joins them, so the Guid
                // values are left out. For example, keys "admins" and "users" give "admins,users",
                // in the dictionary's enumeration order, which Dictionary does not guarantee.
                string[] groups = new string[mGroups.Count];
                mGroups.Keys.CopyTo(groups, 0);
                return string.Join(",", groups);
            }
        }

        #region IVdcQueryable Members

        public object QueryableId
        {
            get { return UserId; } 
        }

        /// <summary>
        /// Returns null, not an empty list, so no property of this type is announced as changeable.
        /// </summary>
        public List<string> ChangeablePropertiesList
        {
            get { return null; }
        }

        #endregion

        /// <summary>
        /// Delegates formatting entirely to ObjectDescriptor.ToString.
        /// </summary>
        public override string ToString()
        {
            return VdcUtils.ObjectDescriptor.ToString(this);
        }
    }

}
