using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using CalvaRix.Extentions.Validation.General;


namespace CalvaRix.Extentions.Validation
{
    class ValidatiorBase
    {
        /// <summary>
        /// Synchronized, so validations run one at a time and the lookup and invocation are not
        /// interleaved across threads.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected static bool ValidateBase<T>(params object[] args)
        {
            try
            {
                var t = typeof(T);
                // Finds the private static method named "Validate" plus the validator class name,
                // for example ValidateHostAddress on HostAddress. Renaming either the class or the
                // method silently makes validation return false.
                MethodInfo validate = t.GetMethods(BindingFlags.NonPublic | BindingFlags.Static).FirstOrDefault(a => a.Name == ("Validate" + t.Name));
                if (validate != null && (!IsUserLoggedInToBeValidated(validate) ||
                    PSCmdlet.LogInUserIfNotLoggedIn(null)))
                    return (Boolean)validate.Invoke(null, args);
                return false;
            }
            catch (Exception e)
            {
                // Reflection wraps errors thrown by the validator in TargetInvocationException, so
                // the inner exception is rethrown in its place (a refused sign-in has none: it is rethrown as it is).
                throw e.InnerException ?? e;
            }
        }

        /// <summary>
        /// Methods without the Method attribute require a logged-in user by default.
        /// </summary>
        static bool IsUserLoggedInToBeValidated(MethodInfo mi)
        {
            var methodAttr = mi.GetCustomAttributes(false).FirstOrDefault(a => a is Method) as Method;
            return methodAttr == null ? true : methodAttr.ValidateIfUserLoggedIn;
        }
    }
}
