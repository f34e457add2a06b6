/*
 * Validation attribute that checks each argument's text with Cpu.Validate against the
 * compatibility version fixed at construction, always passing true as the third argument.
 */
using System;
using System.Management.Automation;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidateCpu : AtributeValidatorBase
    {
        private CLICompatibilityVersion CLICompatibilityVersion
        {
            get;
            set;
        }

        public ValidateCpu(CLICompatibilityVersion CLICompatibilityVersion)
        {
            this.CLICompatibilityVersion = CLICompatibilityVersion;
        }
        
        protected override void Validate(object element)
        {
            Cpu.Validate(element.ToString(), this.CLICompatibilityVersion, true);
        }
    }
}
