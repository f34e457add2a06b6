/*
 * Validation attribute with the same fields and behaviour as ValidateExpression. It also calls
 * Expression.Validate, passing each argument's text with the maximum length, parameter name, match
 * text and failure flag given to its constructor.
 */
using System;
using System.Management.Automation;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidateName : AtributeValidatorBase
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
        
        private string macth
        {
            get;
            set;
        }
        
        private bool ThrowErrorOnFailure
        {
            get;
            set;
        }
        
        public ValidateName(int maxLength, string parameterName, string macth, bool ThrowErrorOnFailure)
        {
            this.maxLength = maxLength;
            this.parameterName = parameterName;
            this.macth = macth;
            this.ThrowErrorOnFailure = ThrowErrorOnFailure;
        }
        
        protected override void Validate(object element)
        {
            Expression.Validate(element.ToString(),maxLength,parameterName,macth,ThrowErrorOnFailure);
        }
    }
}
