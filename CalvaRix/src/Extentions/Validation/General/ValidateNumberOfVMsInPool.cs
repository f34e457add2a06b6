/*
 * Parses each argument's text as an int for NumberOfVMsInPool.Validate; non-integer text makes
 * int.Parse throw first.
 */
using System;
using System.Management.Automation;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidateNumberOfVMsInPool : AtributeValidatorBase
    {
        protected override void Validate(object element)
        {
            NumberOfVMsInPool.Validate(int.Parse(element.ToString()));
        }
    }
}
