/*
 * Asks the IRS proxy to export a VM, with its template, to a path on a storage domain, and returns
 * the Guid the proxy sends back. Only one drive's images are sent: those listed under the first
 * key of ListOfImages, paired with the template image under the same key in VmTemplateImageGUIDs.
 */
using System;
using System.Linq;
using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;

using VdcCommon.VdcQueries;
using VdcCommon.Errors;
using VdcCommon.Ovf;
using VdcCommon.AsyncTasks;

namespace VdsBroker
{
    internal class ExportCandidateVDSCommand : IrsBrokerCommand
    {
        #region temp properties and vars
        private OneUuidReturnForXmlRpc _retUUID;
        #endregion

        #region c'tor
        internal ExportCandidateVDSCommand(ExportCandidateVDSCommandParameters parameters)
            : base(parameters) { }

        private ExportCandidateVDSCommandParameters ExportParameters
        {
            get
            {
                return Parameters as ExportCandidateVDSCommandParameters;
            }
        }
        #endregion

        protected override void ExecuteIrsBrokerCommand()
        {
            // Takes the first key in the dictionary's enumeration order. An empty ListOfImages
            // makes the [0] index throw ArgumentOutOfRangeException, and VmTemplateImageGUIDs must
            // hold the same key or its lookup throws KeyNotFoundException.
            string baseImgKey = ExportParameters.ListOfImages.Keys.ToList<string>()[0];
            // Collapse and Force are sent as bool.ToString() text, so they arrive as "True" or
            // "False" with a capital letter.
            _retUUID = IrsProxy.exportCandidate(
                ExportParameters.StorageDomainId.ToString(),
                ExportParameters.VmGUID.ToString(),
                ExportParameters.ListOfImages[baseImgKey].Select(a => a.ToString()).ToArray(),
                ExportParameters.VmMeta,
                ExportParameters.VmTemplateGUID.ToString(),
                ExportParameters.VmTemplateImageGUIDs[baseImgKey].ToString(),
                ExportParameters.VmTemplateMeta,
                ExportParameters.Path,
                ExportParameters.Collapse.ToString(),
                ExportParameters.Force.ToString());

            ProceedProxyReturnValue();
            // The reply's mUuid is turned into a Guid only after the status check call returns.
            ReturnValue = new Guid(_retUUID.mUuid);
        }

        #region protected properties overriding
        protected override StatusForXmlRpc ReturnStatus
        {
            get { return _retUUID.mStatus; }
        }
        #endregion
    }
}
