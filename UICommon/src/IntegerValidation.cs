/*
 * Checks that a string value parses as an integer in the current culture and lies between Minimum
 * and Maximum, collecting failure messages in a ValidationResult. The instance Validate builds the
 * result. The static Validate applies it to a Model by marking the model invalid and appending the
 * reasons. The defaults span the full int range, which also tells the message builder which bounds
 * were set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UI.Common
{
    public class IntegerValidation : IValidation
    {
        public int Maximum { get; set; }
        public int Minimum { get; set; }

        public IntegerValidation()
        {
            Maximum = int.MaxValue;
            Minimum = int.MinValue;
        }

        /// <summary>
        /// This method validates the specified value, and update
        /// reasons on model passed as an argument.
        /// </summary>
        /// <param name="value">Value to validate.</param>
        public ValidationResult Validate(object value)
        {
            var result = new ValidationResult();
            string message = "This field must contain integer number";

            // Only non-empty strings are checked; null, empty strings and non-string values all
            // pass, so emptiness must be checked separately.
            if ((value != null) && (value is string) && (((string)value) != string.Empty))
            {
                int integerValue;
                // NumberStyles.Integer allows surrounding whitespace and a leading sign, but no
                // group separators or decimals, so "1,000" and "3.5" fail. Numbers beyond the int
                // range also fail here, with the plain message.
                if (!int.TryParse((string)value, NumberStyles.Integer, CultureInfo.CurrentCulture, out integerValue))
                {
                    result.Success = false;
                    var reasons = result.Reasons;
                    reasons.Add(message + ".");
                }
                else if ((integerValue < Minimum) || (integerValue > Maximum))
                {
                    // A bound counts as set only when it differs from the int extreme. For
                    // example, Minimum 1, Maximum 10 and input "12" give "This field must contain
                    // integer number between 1 and 10." With neither bound set, this branch cannot
                    // be reached.
                    if (Minimum != int.MinValue && Maximum != int.MaxValue)
                    {
                        message += string.Format(" between {0} and {1}", Minimum, Maximum);
                    }
                    else if (Minimum != int.MinValue)
                    {
                        // Minimum itself passes the range check above; with Minimum 5, input "4"
                        // yields "This field must contain integer number greater than 5."
                        message += " greater than " + Minimum;
                    }
                    else if (Maximum != int.MaxValue)
                    {
                        message += " less than " + Maximum;
                    }

                    result.Success = false;
                    var reasons = result.Reasons;
                    reasons.Add(message + ".");
                }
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
        public static void Validate(Model model, object value, int min, int max)
        {
            // Reasons are appended to the model's existing list, so earlier failures stay. A
            // passing value leaves the model's validity untouched instead of setting it to true.
            IValidation validation = new IntegerValidation { Minimum = min, Maximum = max };
            ValidationResult validationResult = validation.Validate(value);
            if (!validationResult.Success)
            {
                IList<string> reasons = model.GetInvalidityReasons();
                model.SetIsValid(false);
                validationResult.Reasons.Each(reasons.Add);
            }
        }
    }
}
