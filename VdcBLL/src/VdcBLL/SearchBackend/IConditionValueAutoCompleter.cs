/*
 * Extends IAutoCompleter with one method that maps a field value string.
 */
namespace VdcBLL.SearchBackend{
    public interface IConditionValueAutoCompleter:IAutoCompleter
    {
        string convertFieldEnumValueToActualValue(string fieldValue);
    }
}
