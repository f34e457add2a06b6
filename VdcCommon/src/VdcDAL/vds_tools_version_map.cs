/*
 * Maps a storage domain id and a cluster version to an integer tools version. Instances sort only
 * by tools version through CompareTo.
 */
using System;

namespace VdcDAL
{
    public class vds_tools_version_map : IComparable
    {
        private Guid storage_domain_idField;
        private int tools_versionField;
        /// <summary>
        /// This is a Version reference, and it stays null when the parameterless constructor is
        /// used.
        /// </summary>
        private Version cluster_versionField;

        public vds_tools_version_map()
        {

        }

        public vds_tools_version_map(Guid storage_domain_id, int tools_version, Version cluster_version)
        {
            this.storage_domain_idField = storage_domain_id;
            this.tools_versionField = tools_version;
            this.cluster_versionField = cluster_version;
        }

        #region public fields
        public Guid storage_domain_id
        {
            get { return this.storage_domain_idField; }
            set { this.storage_domain_idField = value; }
        }

        public int tools_version
        {
            get { return this.tools_versionField; }
            set { this.tools_versionField = value; }
        }
        public Version cluster_version
        {
            get { return this.cluster_versionField; }
            set { this.cluster_versionField = value; }
        }
        #endregion

        #region IComparable Members
        /// <summary>
        /// Compares two tools version maps by their tools version.
        /// </summary>
        public int CompareTo(object obj)
        {
            // -1 is the result when obj is null or of another type, so this instance counts as
            // less than such an object.
            int result = -1;
            vds_tools_version_map otherObj = obj as vds_tools_version_map;
            if (otherObj != null)
            {
                // For example, tools_version 3 compared with 5 is negative, and 5 compared with 5
                // is 0. The storage domain id and cluster version play no part, so equal versions
                // compare equal.
                result = this.tools_version.CompareTo(otherObj.tools_version);
            }
            return result;
        }
        #endregion

    }
}
