/*
 * Replaces the storage step of AddImageFromScratchCommand with an ImportCandidate call. The
 * inherited ExecuteCommand still creates the image group, runs the overridden ProcessImageInIrs
 * and writes the disk record only when it returns true.
 */
using System.Collections.Generic;
using VdcCommon.VdcAction;
using VdcUtils;
using System;
using VdcCommon.VDSCommands;

namespace VdcBLL
{
    [InternalCommand]
    internal class AddImageFromImportCommand : AddImageFromScratchCommand
    {
        internal AddImageFromImportCommand(AddImageFromImportParameters parameters)
            : base(parameters)
        {
        }

        protected AddImageFromImportParameters AddImageFromImportParams
        {
            get
            {
                return Parameters as AddImageFromImportParameters;
            }
        }

        /// <summary>
        /// Sends ImportCandidate for the VM's storage pool. It uses the image group set by
        /// ExecuteCommand and the candidate id, source, path and force flag from the parameters.
        /// The memory map passed along holds exactly one placeholder entry. Being virtual, a
        /// subclass can swap in another storage call.
        /// </summary>
        protected virtual VDSReturnValue ResourceManagerImport()
        {
            Dictionary<string, Guid> templateMemoryMappings = new Dictionary<string, Guid>();
            // fill with some value to avoid exception
            templateMemoryMappings.Add("someDrive", Guid.Empty);

            VDSReturnValue vdsRetVal =
                Backend.Instance.ResourceManager.RunVdsCommand(
                VDSCommandType.ImportCandidate,
                    new ImportCandidateVDSCommandParameters(
                        Vm.storage_pool_id, Guid.Empty, ImageGroupId, AddImageFromImportParams.CandidateID,
                        Guid.Empty, templateMemoryMappings, AddImageFromImportParams.Source, AddImageFromImportParams.Path, AddImageFromImportParams.Force));

            return vdsRetVal;
        }

        /// <summary>
        /// Unlike the base version, no async task is registered and TaskIds is left untouched. A
        /// failed import is only logged, with its candidate, source and path, before false is
        /// returned.
        /// </summary>
        protected override bool ProcessImageInIrs()
        {
            VDSReturnValue vdsRetVal = ResourceManagerImport();
            if (!vdsRetVal.Succeeded)
            {
                string errMessage = string.Format("ImagesHandler::AddImageFromImportCommand::ProcessImageInIrs: ImportCandidate didn't succeed for Candidate ID {0}, Source {1}, Path {2}", AddImageFromImportParams.CandidateID, 
                                        AddImageFromImportParams.Source, AddImageFromImportParams.Path);
                QLogger.Instance.Error(errMessage);
            }

            return vdsRetVal.Succeeded;
        }
    }
}
