/*
 * Validation attribute that passes each argument's text to Expression.Validate, together with the
 * maximum length, parameter name, match text and failure flag fixed at construction.
 */
using System;
using System.Management.Automation;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidateExpression : AtributeValidatorBase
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
        
        private string match
        {
            get;
            set;
        }
        
        private bool ThrowErrorOnFailure
        {
            get;
            set;
        }
        
        /// <summary>
        /// All four values are stored unchanged; none of them is checked here.
        /// </summary>
        public ValidateExpression(int maxLength, string parameterName, string match, bool ThrowErrorOnFailure)
        {
            this.maxLength = maxLength;
            this.parameterName = parameterName;
            this.match = match;
            this.ThrowErrorOnFailure = ThrowErrorOnFailure;
        }
        
        protected override void Validate(object element)
        {
            Expression.Validate(element.ToString(), maxLength, parameterName, match, ThrowErrorOnFailure);
        }
    }
}
