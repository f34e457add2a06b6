/*
 * Checks a string against a length limit and a regular expression, then either raises an
 * InvalidArgument error or just returns false on failure. Validate passes its arguments to
 * ValidateBase, which finds ValidateExpression by name and invokes it. The attribute lets that
 * call run without a signed-in user.
 */
using System;
using System.Text.RegularExpressions;
using CalvaRix.Extentions.Validation.General;

using I = CalvaRix.Infrastructure;

namespace CalvaRix.Extentions.Validation
{
    class Expression : ValidatiorBase
    {
        [Method(ValidateIfUserLoggedIn = false)]
        static bool ValidateExpression(
            string name, int maxLength, string parameterName, string match, bool ThrowErrorOnFailure)
        {
            bool res = true;

            // Fails if any one of three checks fails: the value is blank after trimming, it is
            // longer than maxLength (measured untrimmed), or the regex does not match.
            // Regex.IsMatch accepts a match anywhere, so a pattern must be anchored to constrain
            // the whole string.
            if (string.IsNullOrEmpty(name.Trim()) || name.Length > maxLength || !Regex.IsMatch(name, match))
            {
                if (ThrowErrorOnFailure)
                {
                    var message = string.Format(
                        "Parameter [{0}] value : {1} is illegal.\n" +
                        "please enter a non-empty alpaha-numric value " +
                        "with max length of {2} and matching {3} pattern.",
                        parameterName, name, maxLength, match);
                    
                    I.Factory.BasePSCmdletBroker.GetInstance().ThrowError(
                        message, System.Management.Automation.ErrorCategory.InvalidArgument);
                }

                res = false;
            }

            return res;
        }

        public static bool Validate(string name, int maxLength, string parameterName, string match, bool ThrowErrorOnFailure)
        {
            return ValidateBase<Expression>(new object[] { name, maxLength, parameterName, match, ThrowErrorOnFailure });
        }
    }
}
