/*
 * Property-only attribute with a public Changeable flag, false unless set.
 */
using System;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property)]
    public class Property : Attribute
    {
        public bool Changeable;
    }
}
