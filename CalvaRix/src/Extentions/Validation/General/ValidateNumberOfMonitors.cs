/*
 * Parses each argument's text as an int for NumberOfMonitors.Validate; non-integer text makes
 * int.Parse throw first.
 */
using System;
using System.Management.Automation;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidateNumberOfMonitors:AtributeValidatorBase
    {
        protected override void Validate(object element)
        {
            NumberOfMonitors.Validate(int.Parse(element.ToString()));            
        }

    }
}
