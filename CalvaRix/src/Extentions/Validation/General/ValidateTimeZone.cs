/*
 * Passes each argument's text unchanged to TimeZone.Validate, with no parsing first.
 */
using System;
using System.Management.Automation;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidateTimeZone : AtributeValidatorBase
    {
        protected override void Validate(object element)
        {
            TimeZone.Validate(element.ToString());
        }
    }
}
