/*
 * Validation attribute that hands each argument's text to Description.Validate, together with the
 * maximum length and parameter name fixed at construction. One attribute instance therefore checks
 * every element against the same limit.
 */
using System;
using System.Management.Automation;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidateDescription : AtributeValidatorBase
    {
        private int maxLength
        {
            get;
            set;
        }
        
        private string parameterName
        {
            get;
            set;
        }
        
        public ValidateDescription(int maxLength, string parameterName)
        {
            this.maxLength = maxLength;
            this.parameterName = parameterName;
        }
        
        protected override void Validate(object element)
        {
            Description.Validate(element.ToString(), maxLength, parameterName);
        }
    }
}
