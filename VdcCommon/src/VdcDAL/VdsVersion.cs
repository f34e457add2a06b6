/*
 * Holds a host's software version and revision strings and turns them into System.Version values.
 * FullVersion joins the two into one version, computed on the first successful read and cached,
 * and Equals and GetHashCode compare instances by that value. PartialVersion parses the version
 * string alone on each read.
 */
using System;
using System.Runtime.Serialization;


using VdcUtils;

namespace VdcDAL
{
    [Serializable]
    [DataContract]
    public class VdsVersion
    {
        #region Properties

        private string softwareVersion;

        [DataMember]
        public string SoftwareVersion
        {
            get { return softwareVersion; }
            set { softwareVersion = value; }
        }

        private string softwareRevision;

        [DataMember]
        public string SoftwareRevision
        {
            get { return softwareRevision; }
            set { softwareRevision = value; }
        }

        private string buildName;

        [DataMember]
        public string BuildName
        {
            get { return buildName; }
            set { buildName = value; }
        }

        private string versionName;

        [DataMember]
        public string VersionName
        {
            get { return versionName; }
            set { versionName = value; }
        }

        #endregion

        #region Cosntruction

        public override string ToString()
        {
            return ObjectDescriptor.ToString(this);
        }

        #endregion

        #region Version utils

        /// <summary>
        /// Cache for FullVersion. It stays null while parsing fails, so a failed parse is retried
        /// on each read. Once set it is never reset, so later changes to SoftwareVersion or
        /// SoftwareRevision don't change FullVersion.
        /// </summary>
        private Version mFullVersion = null;

        /// <summary>
        /// Returns the full version of the VDS (softwareVersion.softwareRevision), 
        /// e.g : 4.2.0.0
        /// </summary>
        public Version FullVersion
        {
            get
            {
                if (mFullVersion == null)
                {
                    try
                    {
                        if (SoftwareVersion != null && SoftwareRevision != null)
                        {
                            string potentialFlyHeightStr;
                            string[] svrSplitted = SoftwareRevision.Split('.');
                            if (svrSplitted.Length > 1)
                            {
                                potentialFlyHeightStr =
                                    string.Format("{0}.{1}", SoftwareVersion, softwareRevision);
                            }
                            else
                            {
                                potentialFlyHeightStr =
                                    string.Format("{0}.0.{1}", SoftwareVersion, softwareRevision);

                            }

                            mFullVersion = new Version(potentialFlyHeightStr);
                        }
                    }
                    catch
                    {
                        // Any parse failure is logged as a warning, and FullVersion stays null
                        // instead of throwing.
                        QLogger.Instance.WarnFormat("Couldn't parse vds version: {0} , {1}",
                            SoftwareVersion, SoftwareRevision);
                    }
                }

                return mFullVersion;
            }
        }

        /// <summary>
        /// Returns the partial VDS version (softwareVersion), e.g : 4.2
        /// </summary>
        public Version PartialVersion
        {
            get
            {
                // Neither cached nor guarded: a string Version can't parse, such as a single
                // number with no dot, throws from this getter.
                if (SoftwareVersion != null)
                    return new Version(SoftwareVersion);
                return null;
            }
        }

        public override bool Equals(object obj)
        {
            // base.Equals is reference equality here, so the same instance matches without
            // parsing.
            if (base.Equals(obj))
                return true;

            VdsVersion v = obj as VdsVersion;
            if (v == null)
                return false;

            // Two instances whose versions are both unset or both fail to parse count as equal.
            return FullVersion == null && v.FullVersion == null ||
                FullVersion != null && FullVersion.Equals(v.FullVersion);
        }

        public override int GetHashCode()
        {
            // Returning -1 for no version keeps instances that are equal by a null FullVersion on
            // the same hash.
            return FullVersion != null ?
                FullVersion.GetHashCode() :
                -1;
        }

        #endregion
    }
}
