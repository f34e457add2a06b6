/*
 * Shuts a host down, or reboots it when the parameters ask for that, through the resource manager.
 * CanDoAction turns away a missing host and a host that is Down or NonResponsive. ExecuteCommand
 * then sends ShutdownVds and accepts only a returned Down status; any other result throws. The
 * audit entry follows Succeeded.
 */
namespace VdcBLL
{
    using VdcCommon.Errors;
    using VdcCommon.VDSCommands;
    using VdcCommon.VdcAction;
    using VdcDAL;
    using VdcDAL.DbBroker.AuditLogHandling;

    internal class ShutdownVdsCommand : VdsCommand
    {
        internal ShutdownVdsCommand(VdsShutdownParameters parameters)
            : base(parameters)
        {
        }

        private VdsShutdownParameters VdsShutdownParametersValue
        {
            get { return Parameters as VdsShutdownParameters; }
        }

        protected override void ExecuteCommand()
        {
            // The Reboot flag from the parameters goes with the host id. The returned value is
            // read as a VDSStatus below.
            VDSReturnValue status = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.ShutdownVds,
                                            new ShutdownVdsVDSCommandParameters(Vds.vds_id, VdsShutdownParametersValue.Reboot));

            // Any result other than Down, or no result at all, is turned into an engine exception,
            // so Succeeded stays false.
            if (status == null || (VDSStatus)status.ReturnValue != VDSStatus.Down)
            {
                throw new VdcBLLException(VdcBllErrors.VDC);
            }

            // The local copy of the host takes the status that was returned, which at this point
            // is always Down.
            Vds.status = (VDSStatus)status.ReturnValue;
            Succeeded = true;
        }

        /// <summary>
        /// Returns false with a single message for a missing host or a Down or NonResponsive host;
        /// any other status passes.
        /// </summary>
        protected override bool CanDoAction()
        {
            bool returnValue = true;
            if (Vds == null)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_CANNOT_PERFORM_ON_MISSING_VDS.ToString());
                returnValue = false;
            }
            else if (Vds.status == VDSStatus.Down || Vds.status == VDSStatus.NonResponsive)
            {
                ReturnValue.CanDoActionMessages.Add(VdcBllMessages.ACTION_TYPE_FAILED_CANNOT_PERFORM_ON_INSTALLING_OR_PENDING_VDS.ToString());
                returnValue = false;
            }

            return returnValue;
        }

        public override AuditLogType AuditLogTypeValue
        {
            get
            {
                // Succeeded stays false when ExecuteCommand throws, so that path logs the failure
                // entry.
                if (!Succeeded)
                {
                    return AuditLogType.USER_FAILED_SHUTDOWN_VDS;
                }
                return AuditLogType.USER_SHUTDOWN_VDS;
            }
        }
    }
}
