/*
 * Contract for a validator that checks a single value and reports a ValidationResult.
 */
namespace UI.Common
{
    public interface IValidation
    {
        ValidationResult Validate(object value);
    }
}
