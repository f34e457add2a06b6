/*
 * Base for the PowerShell argument validation attributes. The constructor chains InternalAction
 * and then Validate into one delegate. ValidateElement, which PowerShell calls for each argument
 * element, runs both in that order. Because the delegates are bound to virtual methods on this,
 * the subclass overrides are the ones that run.
 */
using System;
using System.Management.Automation;
using System.Runtime.CompilerServices;

namespace CalvaRix.Extentions.Validation.General
{
    public abstract class AtributeValidatorBase : ValidateEnumeratedArgumentsAttribute
    {
        private delegate void DelegateValidate(object element);

        DelegateValidate dInternalAction;
        DelegateValidate dValidate;
        DelegateValidate dExecute;

        protected AtributeValidatorBase()
            : base()
        {
            dInternalAction = new DelegateValidate(InternalAction);
            dValidate = new DelegateValidate(Validate);
            dExecute = dInternalAction + dValidate;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected virtual void InternalAction(object element)
        {
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        protected virtual void Validate(object element)
        {
        }

        [Obsolete("This method is deprecated, please use [void Validate(object element)] instaed.", true)]
        protected override void ValidateElement(object element)
        {
            dExecute(element);
        }
 
    }
}
