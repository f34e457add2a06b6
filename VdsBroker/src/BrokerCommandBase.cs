/*
 * Turns the status a host returns over XML-RPC into the command's outcome. ProceedProxyReturnValue
 * reads the numeric code through ReturnStatus and returns on Done; for any other code it throws an
 * exception chosen by that code, carrying a VDSError with the code and message.
 * VDSCommandBase.ExecuteCommand catches those exceptions and copies them into VDSReturnValue. The
 * status field is shared state: ReturnStatus, InitializeVdsError and the default
 * ReturnValueFromBroker all read it. PrintReturnValue logs the raw reply.
 */
using System.Text;

using VdcCommon;
using VdcUtils;
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;

namespace VdsBroker
{
    /// <summary>
    /// Base class for all commands that are being executed on VDS by Broker
    /// </summary>
    internal abstract class BrokerCommandBase : VDSCommandBase
    {
        /// <summary>
        /// Reply status from the host; it must be set before ReturnStatus, InitializeVdsError or
        /// ProceedProxyReturnValue run, since each dereferences it.
        /// </summary>
        protected StatusOnlyReturnForXmlRpc status;

        /// <summary>
        /// Bytes in a gigabyte (2^30); sizes the host reports in bytes are stored in whole GB.
        /// </summary>
        protected const long GB = 1024L * 1024 * 1024;

        internal BrokerCommandBase(VDSParametersBase parameters)
            : base(parameters)
        { }

        /// <summary>
        /// Virtual so subclasses whose reply type differs can supply the status from elsewhere.
        /// </summary>
        protected virtual StatusForXmlRpc ReturnStatus { get { return status.mStatus; } }

        /// <summary>
        /// Records an error on the return value without throwing, using the reply's message
        /// alongside the given code.
        /// </summary>
        protected void InitializeVdsError(VdcBllErrors returnStatus)
        {
            VDSReturnValue.VdsError = new VDSError { Code = returnStatus, Message = ReturnStatus.mMessage };
        }

        protected virtual void ProceedProxyReturnValue()
        {
            // A code with no named enum value still casts, so it reaches the default branch below.
            VdcBllErrors vdsmReturnStatus = GetReturnValueFromStatus(ReturnStatus);

            VDSExceptionBase exception;
            //we throw here exceptions to notify RunVdsCommand that it should rerun command with another vds
            switch (vdsmReturnStatus)
            {
                case VdcBllErrors.Done:
                    return;
                // Signals that the host is still recovering, as a distinct exception type.
                case VdcBllErrors.recovery:
                    exception = new VDSRecoveringException(vdsmReturnStatus, ReturnStatus.mMessage);
                    break;
                case VdcBllErrors.StorageUnavailableError:
                case VdcBllErrors.StoragePoolUnknown:
                case VdcBllErrors.StorageDomainMasterError:
                    exception = new IRSNoMasterDomainException(ReturnStatus.mMessage);
                    break;
                case VdcBllErrors.DomainNotExistError:
                case VdcBllErrors.StoragePoolMasterNotFound:
                case VdcBllErrors.SpmStatusError:
                case VdcBllErrors.MissingMasterDomainIdError:
                case VdcBllErrors.StoragePoolWrongMaster:
                case VdcBllErrors.StoragePoolTooManyMasters:
                case VdcBllErrors.StoragePoolHasPotentialMaster:
                case VdcBllErrors.StorageDomainDoesNotExist:
                    // These storage errors use the no-failover exception type, unlike the
                    // master-domain group above.
                    exception = new IrsOperationFailedNoFailoverException(ReturnStatus.mMessage);
                    break;
                case VdcBllErrors.StorageDomainAccessError:
                    exception = new IRSNonOperationalException(this.ReturnStatus.mMessage);
                    break;
                case VdcBllErrors.UnicodeArgumentException:
                    exception = new IRSUnicodeArgumentException(this.ReturnStatus.mMessage);
                    break;
                case VdcBllErrors.CannotRetrieveDataStructureError:
                default:
                    QLogger.Instance.ErrorFormat("Failed in {0} method", CommandName);
                    // The same unknown failure yields an IRS-flavoured exception for IRS broker
                    // commands and a VDS one otherwise.
                    if (this is IrsBrokerCommand)
                    {
                        exception = new IRSErrorException(string.Format("Failed to {0}, error = {1}", CommandName, ReturnStatus.mMessage));
                    }
                    else
                    {
                        exception = new VDSErrorException(string.Format("Failed to {0}, error = {1}", CommandName, ReturnStatus.mMessage));
                    }
                    QLogger.Instance.Error(exception);
                    break;
            }
            //in adition to exception we throw also VDSError
            exception.VdsError = new VDSError { Code = vdsmReturnStatus, Message = ReturnStatus.mMessage };
            throw exception;
        }

        /// <summary>
        /// If status is null, the dereference throws inside the try and VDC is returned.
        /// </summary>
        protected VdcBllErrors GetReturnValueFromStatus(StatusForXmlRpc status)
        {
            try
            {
                return (VdcBllErrors)status.mCode;
            }
            catch
            {
                return VdcBllErrors.VDC;
            }
        }

        /// <summary>
        /// dataStructure could be of different types according to broker (BrokerCommand or others)
        /// </summary>
        protected virtual object ReturnValueFromBroker { get { return status; } }
        /// <summary>
        /// Subclasses override this to suppress logging of large or uninteresting replies.
        /// </summary>
        protected virtual bool IsPrintReturnValue { get { return true; } }
        protected virtual string AdditionalInformation { get { return string.Empty; } }
        protected void PrintReturnValue()
        {
            // Nothing is logged when there is no reply or printing is disabled.
            if (ReturnValueFromBroker != null && IsPrintReturnValue)
            {
                string returnValueString;
                StringBuilder toStringBuilder = new StringBuilder();
                // XmlRpcStruct replies are formatted through ObjectDescriptor instead of ToString.
                if (ReturnValueFromBroker is XmlRpcStruct)
                {
                    ObjectDescriptor.ToStringBuilder((XmlRpcStruct)ReturnValueFromBroker, toStringBuilder);
                    returnValueString = toStringBuilder.ToString();
                }
                else
                {
                    returnValueString = ReturnValueFromBroker.ToString();
                }
                QLogger.Instance.InfoFormat("Command {0} return value \n {1}", GetType().Name, returnValueString);
                // Extra information is logged as a separate line, only when a subclass supplies
                // non-empty text.
                if (!string.IsNullOrEmpty(AdditionalInformation))
                {
                    QLogger.Instance.Info(AdditionalInformation);
                }
            }
        }
    }
}
