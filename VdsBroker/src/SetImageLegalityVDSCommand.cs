/*
 * Sets an image volume's legality flag through the IRS proxy. The flag is turned into text once,
 * in the constructor, and the reply is stored in the inherited status field for
 * ProceedProxyReturnValue.
 */
using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;
using VdcUtils;
using ErrorBase = VdcCommon.Errors.VdcBllErrors;

namespace VdsBroker
{
    internal class SetImageLegalityVDSCommand : IrsBrokerCommand
    {

        #region Finals
        private readonly string _legality = string.Empty;
        #endregion
        #region c'tor

        internal SetImageLegalityVDSCommand(SetImageLegalityVDSCommandParameters parameters) : base(parameters) 
        {
            // IsLegal true is sent as "LEGAL" and false as "ILLEGAL"; this value replaces the
            // string.Empty initializer.
            _legality = parameters.IsLegal ? "LEGAL" : "ILLEGAL";
        }
        #endregion

        private SetImageLegalityVDSCommandParameters SetParameters
        {
            get
            {
                return Parameters as SetImageLegalityVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            status = IrsProxy.setVolumeLegality(SetParameters.StorageDomainId.ToString(), SetParameters.StoragePoolId.ToString(), SetParameters.ImageGroupId.ToString(), SetParameters.ImageId.ToString(), _legality);

            ProceedProxyReturnValue();
        }
    }
}
