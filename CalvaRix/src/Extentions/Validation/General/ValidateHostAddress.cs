/*
 * Passes each argument's text unchanged to HostAddress.Validate, with no parsing first.
 */
using System;
using System.Management.Automation;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidateHostAddress : AtributeValidatorBase
    {
        protected override void Validate(object element)
        {
            HostAddress.Validate(element.ToString());
        }

    }
}
