/*
 * Checks that a string names a member of a given enum, optionally comparing against translated
 * display names and ignoring case. The overloads taking a comma-separated exception list split it
 * into names to leave out. The private Validate then builds the allowed list through
 * GetEnumMemebers. It returns true on a match, or raises an InvalidArgument error that lists every
 * allowed value.
 */
using System;
using System.Linq;
using CalvaRix.Extentions.Linq;
using CalvaRix.Extentions.Validation.General;
using I = CalvaRix.Infrastructure;

namespace CalvaRix.Extentions.Validation
{
    class EnumMemeber : ValidatiorBase
    {
        internal static bool Validate<EnumToValidate>(string EnumMemberToValidate, string Context, string ExceptionsString, bool Translate, bool IgnoreCase)
        {
            // Exceptions are split on commas without trimming. For example, "Up, Down" excludes
            // "Up" and " Down", and the second of these matches no member.
            return Validate(typeof(EnumToValidate), EnumMemberToValidate, Context, ExceptionsString.Split(new[] { ',' }), Translate, IgnoreCase);
        }

        internal static bool Validate(Type TypeOfEnumToValidate, string EnumMemberToValidate, string Context, string ExceptionsString, bool Translate, bool IgnoreCase)
        {
            return Validate(TypeOfEnumToValidate, EnumMemberToValidate, Context, ExceptionsString.Split(new[] { ',' }), Translate, IgnoreCase);
        }

        [Method(ValidateIfUserLoggedIn = false)]
        static string[] GetEnumMemebers(Type EnumToValidateType, string[] Exceptions, bool Translate)
        {
            // Non-enum types are rejected here with a message naming the parameter.
            if (!EnumToValidateType.IsEnum)
                throw new ArgumentException("\"EnumToValidate\" is not Enum.");

            if (Translate)
            {
                if (Exceptions == null || Exceptions.Length <= 0)
                    return Enum.GetNames(EnumToValidateType).Select(
                        a => a.Translate(EnumToValidateType)).ToArray();

                // Exceptions are matched against the raw member names before translation, so
                // callers list enum names, not display text.
                return Enum.GetNames(EnumToValidateType).Where(
                        a => !Exceptions.Contains(a)).Select(
                        a => a.Translate(EnumToValidateType)).ToArray();
            }

            if (Exceptions == null || Exceptions.Length <= 0)
                return Enum.GetNames(EnumToValidateType);

            return Enum.GetNames(EnumToValidateType).Where(
                a => !Exceptions.Contains(a)).ToArray();
        }

        [Method(ValidateIfUserLoggedIn = false)]
        static bool Validate(Type EnumToValidateType, string EnumMemberToValidate, string Context, string[] Exceptions, bool Translate, bool IgnoreCase)
        {
            bool @true = true;
            var enames = GetEnumMemebers(EnumToValidateType, Exceptions, Translate);

            // The allowed names may already be translated, so with Translate set the input is
            // matched against display text. With IgnoreCase, both sides are lowered before
            // comparing.
            if (!IgnoreCase) { if (enames.Any(a => a == EnumMemberToValidate)) return true; }
            else if (IgnoreCase == @true) { if (enames.Any(a => a.ToLower() == EnumMemberToValidate.ToLower())) return true; }

            // On no match, the error lists the allowed names, translated if requested. False is
            // returned only if ThrowError comes back without throwing.
            I.Factory.BasePSCmdletBroker.GetInstance().ThrowError(
                string.Format("\n[{0}] is not valid \"{1}\"!, valid value/s is/are: {2}.", EnumMemberToValidate, Context, string.Join(",", enames)),
                System.Management.Automation.ErrorCategory.InvalidArgument
                );

            return false;
        }
    }
}
