/*
 * Exception type for failed upgrades, with a prefixed message and a constructor for
 * deserialization.
 */
using System;
using System.Runtime.Serialization;
namespace VdcUpgrade
{
    public class VdcUpgradeFailedException : Exception
    {
        protected VdcUpgradeFailedException(SerializationInfo info, StreamingContext context): base(info, context) { }
        /// <summary>
        /// For example, "disk full" becomes the message "VdcUpgradeFailedException: disk full".
        /// </summary>
        public VdcUpgradeFailedException(string errorStr) : base(String.Format("VdcUpgradeFailedException: {0}", errorStr))
        {  }
    }
}
