/*
 * Lists ISO file names for a storage pool, asking a specific host first and the pool's IRS second.
 * When VdsId is set, HsmGetIsoList runs against that host, and a successful non-empty answer is
 * kept without further calls. An empty or failed host answer falls back to the IRS GetIsoList call
 * only when BestEffort is true. The fallback also needs IsValid to report the pool usable.
 * Otherwise, when no names were found, the result is one translated NoImagesFound message.
 */
#region Using Directives

using System.Collections.Generic;
using VdcDAL;
using VdcCommon.VDSCommands;
using VdcCommon.Errors;
using VdcCommon.VdcQueries;

#endregion Using Directives

namespace VdcBLL
{
    class GetAllIsoImagesListQuery : QueriesCommandBase
    {

        private GetAllIsoImagesListParameters GetParameters
        {
            get { return Parameters as GetAllIsoImagesListParameters; }
        }

        internal GetAllIsoImagesListQuery(GetAllIsoImagesListParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            List<string> isoFiles = new List<string>();
            // Without a host id the IRS path is the only source, whatever BestEffort says.
            bool shouldGetFromIrsFallback = true;

            if (GetParameters.VdsId != null)
            {
                VDSReturnValue isoReturnFromVds = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.HsmGetIsoList,
                                                                                         new HSMGetIsoListParameters(
                                                                                             GetParameters.VdsId.Value, GetParameters.StoragePoolId));
                if (isoReturnFromVds != null && isoReturnFromVds.Succeeded)
                {
                    isoFiles = (List<string>)isoReturnFromVds.ReturnValue;
                    // For example, a host answer of ["a.iso"] means no fallback. An empty answer
                    // with BestEffort false returns the empty list, and an empty answer with
                    // BestEffort true asks the IRS.
                    shouldGetFromIrsFallback = isoFiles.Count == 0 ? GetParameters.BestEffort : false;
                }
                else //no HSM running
                {
                    shouldGetFromIrsFallback = GetParameters.BestEffort;
                }
            }

            if (shouldGetFromIrsFallback)
            {
                //if spm is up - get list of images from irs
                if ((bool)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.IsValid, new IrsBaseVDSCommandParameters(GetParameters.StoragePoolId)).ReturnValue)
                {
                    // Replaces isoFiles outright with the IRS answer.
                    isoFiles = (List<string>)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetIsoList,
                                                                                         new IrsBaseVDSCommandParameters(
                                                                                             GetParameters.StoragePoolId)).ReturnValue;
                }
                else
                {
                    if (isoFiles.Count == 0)
                    {
                        //there were no vds for host & no spm available - return an error
                        isoFiles = new List<string>() { Backend.Instance.VdsErrorsTranslator.TranslateErrorTextSingle(VdcBllErrors.NoImagesFound.ToString()) };
                    }
                }
            }
            // The list can be empty, namely when the host answered with nothing and BestEffort was
            // false.
            QueryReturnValue.ReturnValue = isoFiles;
        }

    }
}
