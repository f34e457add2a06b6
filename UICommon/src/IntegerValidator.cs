/*
 * Field visitor that applies IntegerValidation with this validator's bounds to the field's value.
 * On failure it marks the field invalid and appends the reasons; a passing value never sets
 * IsValueValid back to true.
 */
namespace UI.Common
{
    public class IntegerValidator : ValidationVisitorBase
    {
        public int Maximum { get; set; }
        public int Minimum { get; set; }

        public IntegerValidator()
        {
            Maximum = int.MaxValue;
            Minimum = int.MinValue;
        }

        public override void Visit(FieldModel field)
        {
            var reasons = field.ValueInvalidityReasons;
            var value = field.Value;

            var validation = new IntegerValidation { Minimum = Minimum, Maximum = Maximum };
            var result = validation.Validate(value);

            if (!result.Success) 
            {
                field.IsValueValid = false;
                result.Reasons.Each(reasons.Add);
            }
        }
    }
}
