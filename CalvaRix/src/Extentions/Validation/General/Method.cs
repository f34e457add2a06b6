/*
 * Method attribute carrying one flag, ValidateIfUserLoggedIn, which stays false unless it is set
 * through the constructor or the property.
 */
using System;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Method)]
    public class Method : Attribute
    {
        private bool _ValidateIfUserLoggedIn = false;

        public Method()
        {
        }

        public Method(bool ValidateIfUserLoggedIn)
        {
            _ValidateIfUserLoggedIn = ValidateIfUserLoggedIn;
        }

        public bool ValidateIfUserLoggedIn
        {
            get { return _ValidateIfUserLoggedIn; }
            set { _ValidateIfUserLoggedIn = value; }
        }
    }
}
