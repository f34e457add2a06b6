using System;
using System.Collections.Generic;

namespace UI.Common
{
    /// <summary>
    /// Fails for null or an empty string; any other value, including whitespace or a non-string,
    /// passes.
    /// </summary>
    public class NotEmptyValidation : IValidation
    {
        /// <summary>
        /// This method validates the specified value, and update
        /// reasons on model passed as an argument.
        /// </summary>
        /// <param name="value">Value to validate.</param>
        public ValidationResult Validate(object value)
        {
            var result = new ValidationResult();

            if (value == null || (value is string && (string.IsNullOrEmpty((string)value))))
            {
                result.Success = false;
                result.Reasons.Add("This field can't be empty.");
            }

            return result;
        }

        [Obsolete("Validation by this way will be repalced with more elegant solution.")]
        /// <summary>
        /// This method validates the specified value, and update
        /// reasons.
        /// </summary>
        /// <param name="model">Model.</param>
        /// <param name="value">Value to validate.</param>
        public static void Validate(Model model, object value)
        {
            IValidation validation = new NotEmptyValidation();
            ValidationResult validationResult = validation.Validate(value);
            if (!validationResult.Success)
            {
                IList<string> reasons = model.GetInvalidityReasons();
                // The model is only ever marked invalid here, never valid, so earlier failures on
                // it are kept.
                model.SetIsValid(false);
                validationResult.Reasons.Each(reasons.Add);
            }
        }
    }
}
