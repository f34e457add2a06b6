/*
 * Field visitor wrapping NotEmptyValidation: a null value or an empty string marks the field
 * invalid and adds the reason. Other values pass, including strings made only of spaces.
 */
namespace UI.Common
{
    public class NotEmptyValidator : ValidationVisitorBase
    {
        public override void Visit(FieldModel field)
        {
            var reasons = field.ValueInvalidityReasons;
            var value = field.Value;

            var validation = new NotEmptyValidation();
            var result = validation.Validate(value);

            if (!result.Success)
            {
                field.IsValueValid = false;
                result.Reasons.Each(reasons.Add);
            }
        }
    }
}
