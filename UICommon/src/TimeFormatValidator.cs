/*
 * Field visitor that accepts empty or non-string values. Any other string must match the short
 * time pattern "t" of the culture captured when the validator was created, and a mismatch marks
 * the field invalid.
 */
using System;
using System.Globalization;

namespace UI.Common
{
    public class TimeFormatValidator : ValidationVisitorBase
    {
        public override void Visit(FieldModel field)
        {
            var reasons = field.ValueInvalidityReasons;
            var value = field.Value;

            DateTime time;
            
            if (
                (value != null) && 
                (value is string) && 
                (((string)value) != string.Empty) &&
                (!DateTime.TryParseExact((string)value, "t", Culture.DateTimeFormat, DateTimeStyles.None, out time))
               )
            {
                field.IsValueValid = false;
                reasons.Add("The field must contain a time value");
            }
        }
    }
}
