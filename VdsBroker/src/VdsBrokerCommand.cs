//managed VDS commands base abstract class using the new vdsManager component and the xmlrpc protocol
using System;
using System.Net;
using VdcCommon.VDSCommands;
using VdcUtils;
using VdcDAL;
using VdcDAL.DbBroker;
using CookComputing.XmlRpc;
using VdcDAL.DbBroker.AuditLogHandling;

namespace VdsBroker
{
    /// <summary>
    /// All managed broker command classes should inherit this base class
    /// </summary>
    internal abstract class VdsBrokerCommand : BrokerCommandBase
    {

        /// <summary>
        /// Proxy for the host, taken once in the constructor from the host's manager in
        /// ResourceManager; every broker call in the subclasses goes through it.
        /// </summary>
        private readonly IVdsServer mVdsBroker;
        protected IVdsServer Broker { get { return mVdsBroker; } }

        /// <summary>
        /// Represent the active VDS/Host.
        /// </summary>
        private VDS mVds;
        /// <summary>
        /// Adds the host name to the base information when a host object is held, giving for
        /// example "Vds: host1" for a host named host1; otherwise the base text is used.
        /// </summary>
        protected override String AdditionalInformation
        {
            get
            {
                if (Vds != null)
                {
                    return "Vds: "+Vds.vds_name;
                }
                return base.AdditionalInformation;
            }
        }
        protected VDS Vds
        {
            get { return mVds; }
            set { mVds = value; }
        }

        /// <summary>
        /// Subclasses make their broker call here and store the reply in the field that
        /// ReturnStatus or ReturnValueFromBroker reads.
        /// </summary>
        protected abstract void ExecuteVdsBrokerCommand();


        internal VdsBrokerCommand(VdsIdVDSCommandParametersBase parameters)
            : base(parameters)
        {
           // The proxy is looked up and the host row loaded by VdsId before any subclass
           // constructor runs, so subclasses may replace Vds afterwards.
           mVdsBroker = ResourceManager.Instance.GetVdsManager(parameters.VdsId).VdsProxy;
            mVds = DbFacade.Instance.GetVdsByVdsId(parameters.VdsId);
        }


        /// <summary>
        /// Base method for all Managed commands that executes the communication with the server.
        /// </summary>
        /// <returns></returns>
        protected override void ExecuteVDSCommand()
        {
            if (Config.GetValue<bool>(ConfigValues.FullStackTraceInConsole))
            {
                QLogger.Instance.DebugFormat("VdsBroker::{0}", CommandName);
            }
            // Exceptions are matched by type in order, and each path calls PrintReturnValue before
            // leaving. VDSExceptionBase is passed on as is, even if it is also an
            // ApplicationException. ApplicationException becomes VDSProtocolException, and
            // WebException and NullReferenceException become VDSNetworkException. Anything else is
            // logged with the host's name and host name and rethrown.
            try
            {
                ExecuteVdsBrokerCommand();
            }
            catch (VDSExceptionBase e)
            {
                PrintReturnValue();
                throw e;
            }
            catch (ApplicationException e)
            {
                QLogger.Instance.ErrorFormat("Failed in {0} method", CommandName);
                QLogger.Instance.Error("Exception", e);
                PrintReturnValue();
                throw new VDSProtocolException(e);
            }
            catch (WebException e)
            {
                // Network failures are logged only at debug level, unlike protocol failures above,
                // which are logged as errors.
                QLogger.Instance.DebugFormat("Failed in {0} method", CommandName);
                QLogger.Instance.Debug("Exception", e);
                PrintReturnValue();
                throw new VDSNetworkException(e);
            }
            catch (NullReferenceException e)
            {
                PrintReturnValue();
                throw new VDSNetworkException(e);
            }
            catch (Exception)
            {
                PrintReturnValue();
                QLogger.Instance.ErrorFormat("Failed in {0} method, for vds: {1}; host: {2}", CommandName,Vds.vds_name,Vds.host_name);
                throw;
            }
        }
    }

    /// <summary>
    /// Base for host-level queries whose reply is a VDSInfoReturnForXmlRpc. Subclasses set
    /// infoReturn in ExecuteVdsBrokerCommand, and the status and raw value are read from it.
    /// </summary>
    internal abstract class InfoVdsBrokerCommand : VdsBrokerCommand
    {
        protected VDSInfoReturnForXmlRpc infoReturn;
        internal InfoVdsBrokerCommand(VdsIdVDSCommandParametersBase parameters) : base(parameters) { }
        protected override StatusForXmlRpc ReturnStatus
        {
            get { return infoReturn.mStatus; }
        }
        protected override object ReturnValueFromBroker
        {
            get { return infoReturn; }
        }
    }
}
