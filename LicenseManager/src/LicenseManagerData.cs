/*
 * Declares the two stages a license file passes through and the statuses the time-limit checks
 * leave in a TimeLimit.
 */
using System;
namespace LicenseManager
{
        #region Global Enumerators
        public enum LicenseFileStage
        {
            LOAD,
            MERGE
        }

        [Serializable]
        public enum TimeLimitStatus
        {
            NO_LICENSE,
            EVALUATION_ENDED,
            SYSTEM_CLOCK_MODIFIED,
            IN_EVALUATION,
            PRODUCT,
            END_OF_SUPPORT
        }

        #endregion Global Enumerators
}
