/*
 * Declares a delegate taking a field name and value, returning bool.
 */
namespace VdcBLL.SearchBackend
{
    public delegate bool valueValidationFunction(string field, string value);
}
