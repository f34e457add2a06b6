/*
 * Parses each argument's text as a Guid for Role.Validate; malformed text makes the Guid
 * constructor throw first.
 */
using System;
using System.Management.Automation;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidateRoleId : AtributeValidatorBase
    {
        protected override void Validate(object element)
        {
            Role.Validate(new Guid(element.ToString()));
        }
    }
}
