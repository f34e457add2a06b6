using System.Collections.Generic;
using System.Reflection;

namespace VdcUtils
{
    /// <summary>
    /// Compares two objects on named public properties (the registered queries' refresh asks whether
    /// an item changed).
    /// </summary>
    public static class ObjectCompareUtils
    {
        /// <summary>
        /// True when every named property has equal values on both objects; a name that is no
        /// property of the first object's type is skipped.
        /// </summary>
        public static bool IsObjectsEqual(object first, object second, List<string> propertiesToCompare)
        {
            if (first == null || second == null)
            {
                return first == second;
            }
            foreach (string propertyName in propertiesToCompare)
            {
                PropertyInfo property = first.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
                if (property == null)
                {
                    continue;
                }
                PropertyInfo otherProperty = second.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
                if (otherProperty == null || !object.Equals(property.GetValue(first, null), otherProperty.GetValue(second, null)))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
