/*
 * Parses each argument's text as an int for HostId.Validate; non-integer text makes int.Parse
 * throw first.
 */
using System;
using System.Management.Automation;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidateHostId : AtributeValidatorBase
    {
        protected override void Validate(object element)
        {
            HostId.Validate(int.Parse(element.ToString()));
        }
    }
}
