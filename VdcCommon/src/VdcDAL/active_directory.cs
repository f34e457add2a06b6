/*
 * Defines ad_groups, a directory group record with id, name, domain and status. It can be queried
 * by id and serialized by data contract or binary serialization. Its constructors differ in the
 * status they set: the id-only one marks the group Inactive and the parameterless one Active. The
 * name constructors leave the status at the enum default unless an int status is given.
 * ad_vm_pool_group_map declares no members.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;

using VdcCommon.VdcQueries;

namespace VdcDAL
{
    #region ad_groups
    [Serializable]
    [DataContract]
    public class ad_groups : DbUserBase, IVdcQueryable, IRegisterQueryUpdatedData
    {
        private string mDomain;
        public ad_groups(Guid id, string name)
        {
            this.idField = id;
            this.nameField = name;
        }

        /// <summary>
        /// Runs the two-argument constructor first, then sets the domain.
        /// </summary>
        public ad_groups(Guid id, string name, string domain) : this(id, name)
        {
            mDomain = domain;
        }

        /// <summary>
        /// Ctor use to get by id
        /// </summary>
        public ad_groups(Guid id)
        {
            // Name and domain stay null.
            this.idField = id;
            this.statusField = AdRefStatus.Inactive;
        }

        [DataMember]
        public string domain
        {
            get { return mDomain; }
            set { mDomain = value; }
        }


        #region IVdcQueryable Members

        private Guid idField;
        public object QueryableId
        {
            // Returns the id boxed as an object.
            get { return this.id; }
        }

        #endregion

        #region IRegisterQueryUpdatedData Members

        public List<string> ChangeablePropertiesList
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region DAL ctors/methods

        public ad_groups()
        {
            this.statusField = AdRefStatus.Active;
        }

        public ad_groups(Guid id, string name, int status)
        {
            this.idField = id;
            this.nameField = name;
            // The int is cast without a range check, so a number with no named AdRefStatus member
            // is kept as is.
            this.statusField = (AdRefStatus)status;
        }

        private string nameField;
        [DataMember]
        public Guid id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
        [DataMember]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        private AdRefStatus statusField;
        [DataMember]
        public AdRefStatus status
        {
            get { return this.statusField; }
            set { this.statusField = value; }
        }

        #endregion
    }
    #endregion

    [Serializable]
    public class ad_vm_pool_group_map
    {
    }
}
