/*
 * Validation attribute that checks each argument's text as a VmOsType member, passing
 * "OperatingSystem" as context and "Unassigned" as the exception list to EnumMemeber.Validate. The
 * parameterless constructor leaves both Translate and IgnoreCase false.
 */
using System;
using System.Management.Automation;

namespace CalvaRix.Extentions.Validation.General
{
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValidateOS : AtributeValidatorBase
    {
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

        public ValidateOS(bool Translate, bool IgnoreCase)
        {
            this.Translate = Translate;
            this.IgnoreCase = IgnoreCase;
        }

        public ValidateOS()
        {
            Translate = false;
            IgnoreCase = false;
        }
        protected override void Validate(object element)
        {
            EnumMemeber.Validate<VdcDAL.VmOsType>(element.ToString(), "OperatingSystem", "Unassigned", Translate, IgnoreCase);

        }
    }
}
