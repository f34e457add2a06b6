/*
 * Extension check that returns true when an int lies within an inclusive range and throws
 * ArgumentException otherwise.
 */
using System;
using System.Linq.Expressions;

namespace CalvaRix.Extentions.Validation.Linq
{
    static class LinqValidator
    {
        internal static bool ValidateIntRange(this int source, int minValue, int maxValue)
        {
            // Both bounds are included: 5.ValidateIntRange(1, 5) returns true, while 6 throws.
            if (minValue <= source && source <= maxValue)
                return true;
            throw new ArgumentException(string.Format("{0} is out of range of {1} and {2}.", source, minValue, maxValue));
        }
    }
}
