using System.Collections.Generic;

namespace UI.Common
{
    /// <summary>
    /// Class representing validation result.
    /// </summary>
    public sealed class ValidationResult
    {
        /// <summary>
        /// Indicates if validation succedeed.
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// List of validation failure reasons.
        /// </summary>
        public IList<string> Reasons { get; set; }

        /// <summary>
        /// A new result starts as successful with no reasons; validations only switch it to failed.
        /// </summary>
        public ValidationResult()
        {
            Success = true;
            Reasons = new List<string>();
        }
    }
}
