/*
 * String extensions that forward to the enum providers. Translate swaps the argument order, and
 * StringToEnum passes its own name and an empty string as the extra arguments.
 */
using System;

namespace CalvaRix.Extentions.Linq
{
    internal static class LinqExtentions
    {
        internal static string Translate(this string source, Type EnumTypeToTranslate)
        {
            return Infrastructure.Providers.EnumTranslatoinProvider.Translate(EnumTypeToTranslate, source);
        }

        internal static T StringToEnum<T>(this string source)
        {
            return Infrastructure.Providers.EnumManipulationProvider.ValidateAndRevertTranslation<T>(source, "StringToEnum", string.Empty);
        }
    }
}
