/*
 * Combines a stored typed license value with a newly read raw string, one method per value type.
 */
namespace LicenseManager
{
    public interface ILicenseMergeRules
    {
        bool GetBoolValue(bool oldValue, string str);
        int GetIntValue(int oldValue, string str);
        System.DateTime GetDatetimeValue(System.DateTime oldValue, string str);
        string GetStringValue(string oldValue, string str);
    }
}
