/*
 * Abstract base for commands that act on a custom action object supplied by the caller, exposing
 * the typed parameters to subclasses.
 */
using VdcDAL;
using VdcCommon.VdcAction;

namespace VdcBLL
{
    internal abstract class CustomActionOperationCommandBase : CustomActionsCommandBase
    {
        internal CustomActionOperationCommandBase(CustomActionOperationParameters parameters)
            : base(parameters)
        {
        }

        protected CustomActionOperationParameters CustomActionOperationParameters
        {
            get
            {
                return Parameters as CustomActionOperationParameters;
            }
        }

        /// <summary>
        /// Bypasses the lazy load by id, so subclasses validate and store the caller's object as
        /// given.
        /// </summary>
        protected override custom_actions CustomAction
        {
            get 
            {
                return CustomActionOperationParameters.CustomAction; 
            }
        }
    }
}
