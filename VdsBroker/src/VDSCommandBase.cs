/*
 * Runs a host command and turns its outcome into a VDSReturnValue. ExecuteCommand marks success,
 * calls the subclass's ExecuteVDSCommand, and on an exception records failure, the exception and
 * the best available VDSError. ReturnValue forwards to VDSReturnValue.ReturnValue, so the base
 * command's result and VDSReturnValue share one slot.
 */
using System;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcUtils;

namespace VdsBroker
{
    /// <summary>
    /// Base class for all VDS commands
    /// </summary>
    internal abstract class VDSCommandBase : VdcDAL.VdcCommandBase
    {
        VDSParametersBase _parameters;
        protected VDSReturnValue _returnValue = new VDSReturnValue();
        public VDSParametersBase Parameters { get { return _parameters; } }
        public VDSReturnValue VDSReturnValue { get { return _returnValue; } set { _returnValue = value; } }
        public override object ReturnValue { get { return VDSReturnValue.ReturnValue; } set { VDSReturnValue.ReturnValue = value; } }

        internal VDSCommandBase(VDSParametersBase parameters)
            : base()
        {
            _parameters = parameters;
        }

        protected abstract void ExecuteVDSCommand();

        protected override void ExecuteCommand()
        {
            try
            {
                // Success is assumed up front, so only a thrown exception marks failure.
                VDSReturnValue.Succeeded = true;
                ExecuteVDSCommand();
            }
            catch (VDSNetworkException ex)
            {
                VDSReturnValue.Succeeded = false;
                VDSReturnValue.ExceptionString = ex.ToString();
                VDSReturnValue.ExceptionObject = ex;
                // A network exception without its own error gets VDS_NETWORK_ERROR with the
                // exception message.
                VDSReturnValue.VdsError = ex.VdsError ?? new VDSError { Code = VdcBllErrors.VDS_NETWORK_ERROR, Message = ex.Message };
            }catch (Exception ex)
            {
                VDSReturnValue.Succeeded = false;
                VDSReturnValue.ExceptionString = ex.ToString();
                VDSReturnValue.ExceptionObject = ex;
                // For other exception types the VdsError already on the return value is left
                // unchanged.
                VDSExceptionBase vsdBaseEx = ex as VDSExceptionBase;
                if (vsdBaseEx != null)
                {
                    //if exception has error , we initialize vdserror in VDSReturnValue
                    if (vsdBaseEx.VdsError != null)
                    {
                        VDSReturnValue.VdsError = ((VDSExceptionBase)ex).VdsError;
                    }
                    else if (vsdBaseEx.InnerException is VDSExceptionBase)
                    {
                        VDSReturnValue.VdsError = ((VDSExceptionBase)vsdBaseEx.InnerException).VdsError;
                    }
                }
                QLogger.Instance.ErrorFormat("Command {0} execution failed. Exception: {1}",CommandName,ex);
            }
        }
    }
}
