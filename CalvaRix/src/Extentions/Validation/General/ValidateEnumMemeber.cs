/*
 * Validation attribute that checks each argument's text with EnumMemeber.Validate. It passes along
 * the enum type, context, exception list and the Translate and IgnoreCase flags held by the
 * instance.
 */
using System;
using System.Management.Automation;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidateEnumMemeber : AtributeValidatorBase
    {
        
        private string Context
        {
            get;
            set;
        }
        private string Exceptions
        {
            get;
            set;
        }

        private Type TypeOfEnumToValidate
        {
            get;
            set;
        }

        internal bool Translate
        {
            get;
            set;
        }

        internal bool IgnoreCase
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves the enum type, context and exceptions null; both flags are false.
        /// </summary>
        public ValidateEnumMemeber()
        {
            Translate = false;
            IgnoreCase = false;
        }

        /// <summary>
        /// Translate and IgnoreCase keep their default value, false, here.
        /// </summary>
        public ValidateEnumMemeber(Type TypeOfEnumToValidate, string Context, string Exceptions)
        {            
            this.TypeOfEnumToValidate = TypeOfEnumToValidate;
            this.Context = Context;
            this.Exceptions = Exceptions;
        }

        public ValidateEnumMemeber(Type TypeOfEnumToValidate, string Context, string Exceptions, bool Translate, bool IgnoreCase)
        {
            this.TypeOfEnumToValidate = TypeOfEnumToValidate;
            this.Context = Context;
            this.Exceptions = Exceptions;
            this.Translate = Translate;
            this.IgnoreCase = IgnoreCase;
        }

        protected override void Validate(object element)
        {
            EnumMemeber.Validate(this.TypeOfEnumToValidate, element.ToString(), this.Context, this.Exceptions, this.Translate, this.IgnoreCase);
        }

    }
}
