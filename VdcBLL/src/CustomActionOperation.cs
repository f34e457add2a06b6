/*
 * Abstract base whose CustomAction is the object carried in CustomActionOperationParameters, not a
 * row loaded by id as in the base getter.
 */
using VdcCommon.VdcAction;
using VdcDAL;

namespace VdcBLL
{
    internal abstract class CustomActionOperation : CustomActionsCommandBase
    {
        internal CustomActionOperation(CustomActionOperationParameters parameters)
            : base(parameters)
        {
        }
        private CustomActionOperationParameters CustomActionOperationCommandParameters
        {
            get { return Parameters as CustomActionOperationParameters; }
        }

        protected override custom_actions CustomAction
        {
            get { return CustomActionOperationCommandParameters.CustomAction; }
        }
    }
}
