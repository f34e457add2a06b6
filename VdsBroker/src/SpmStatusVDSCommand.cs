/*
 * Reads the SPM status of one storage pool from the host and returns it as a SpmStatusResult. A
 * SpmStopError code passes without the base handling, while an SPM_ERROR status in the parsed
 * result is logged and raised as IRSNonOperationalException after ReturnValue has been set.
 */
using System;
using VdcCommon;
using VdcUtils;
using VdcCommon.VDSCommands;
using VdcDAL;
using CookComputing.XmlRpc;
using VdcDAL.DbBroker;
using VdcCommon.Errors;
using VdsBroker;

namespace VdsBroker
{
    internal class SpmStatusVDSCommand : VdsBrokerCommand
    {
        private SpmStatusReturnForXmlRpc _result;

        internal SpmStatusVDSCommand(SpmStatusVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private SpmStatusVDSCommandParameters ParametersData
        {
            get { return (Parameters as SpmStatusVDSCommandParameters); }
        }

        protected override void ExecuteVdsBrokerCommand()
        {
            _result = Broker.spmStatus(ParametersData.StoragePoolId.ToString());
            ProceedProxyReturnValue();
            ReturnValue = ParseSpmStatusResult(_result.spmStatus);

            if ((ReturnValue as SpmStatusResult).SpmStatus ==
                SpmStatus.SPM_ERROR)
            {
                QLogger.Instance.ErrorFormat("SPM {0} status returned SPM_ERROR on VDS {1}",ParametersData.StoragePoolId,ParametersData.VdsId);
                throw new IRSNonOperationalException("SPM status returned SPM_ERROR");
            }
        }

        /// <summary>
        /// Only SpmStopError is exempt; every other code gets the base handling, then
        /// InitializeVdsError with that code.
        /// </summary>
        protected override void ProceedProxyReturnValue()
        {
            VdcBllErrors s = GetReturnValueFromStatus(ReturnStatus);

            switch (s)
            {
                case VdcBllErrors.SpmStopError:
                    break;
                default:
                    {
                        base.ProceedProxyReturnValue();
                        InitializeVdsError(s);
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads three fields from _result.spmStatus, each defaulting when absent: status
        /// UNINITIALIZED, LVER "-5", id -5; the status name is matched ignoring case. Example: a
        /// struct holding only spmId "3" gives UNINITIALIZED, "-5" and 3.
        /// </summary>
        private SpmStatusResult ParseSpmStatusResult(XmlRpcStruct spmStatusResult)
        {
            try
            {
                return new SpmStatusResult
                {
                    SpmStatus = _result.spmStatus != null && _result.spmStatus.Contains("spmStatus")
                        ? (SpmStatus)Enum.Parse(typeof(SpmStatus), _result.spmStatus["spmStatus"].ToString(), true)
                        : SpmStatus.UNINITIALIZED,
                    SpmLVER = _result.spmStatus != null && _result.spmStatus.Contains("spmLver")
                          ? _result.spmStatus["spmLver"].ToString()
                          : "-5",
                    SpmId = _result.spmStatus != null && _result.spmStatus.Contains("spmId")
                          ? Int32.Parse(_result.spmStatus["spmId"].ToString()) : -5
                };
            }
            catch (Exception)
            {
                // Reached for a non-numeric id or unknown status name; a null struct never gets
                // here, since every field then takes its default.
                QLogger.Instance.ErrorFormat("Could not parse SPM Status: {0}", _result.spmStatus.ToString());
                throw;
            }

        }

        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _result.mStatus; }
        }

        protected override object ReturnValueFromBroker
        {
            get { return _result; }
        }
        protected override bool IsPrintReturnValue
        {
            get
            {
                return false;
            }

        }
    }
}
