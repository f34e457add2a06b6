/*
 * Data holder for a permission entry that links an element id, its own id and a role id with a
 * read-only flag, plus an optional list of tags. It is marked both Serializable and DataContract,
 * so binary serialization uses all fields while the data contract uses only members marked
 * DataMember.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VdcDAL
{
    /// <remarks/>
    [Serializable]
    [DataContract]
    public class permissions {

        [DataMember]
        private System.Guid ad_element_idField;
        
        [DataMember]
        private System.Guid idField;
        
        [DataMember]
        private bool is_readonlyField;
        
        /// <summary>
        /// This field and the role_id property both carry DataMember, so the data contract writes
        /// the role id twice, once under the field name and once under the property name.
        /// </summary>
        [DataMember]
        private System.Guid role_idField;
        
        /// <remarks/>
        public permissions() {
        }
        
        /// <remarks/>
        public permissions(System.Guid ad_element_id, System.Guid id, bool is_readonly, System.Guid role_id) {
            this.ad_element_idField = ad_element_id;
            this.idField = id;
            this.is_readonlyField = is_readonly;
            this.role_idField = role_id;
        }
        
        /// <remarks/>
        public System.Guid ad_element_id {
            get {
                return this.ad_element_idField;
            }
            set {
                this.ad_element_idField = value;
            }
        }
        
        /// <remarks/>
        public System.Guid id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public bool is_readonly {
            get {
                return this.is_readonlyField;
            }
            set {
                this.is_readonlyField = value;
            }
        }
        
        /// <remarks/>
        [DataMember]
        public System.Guid role_id {
            get {
                return this.role_idField;
            }
            set {
                this.role_idField = value;
            }
        }

        /// <summary>
        /// Neither constructor sets Tags, so it stays null until it is assigned or deserialized.
        /// </summary>
        [DataMember]
        public List<tags> Tags { get; set; }
    }
}
