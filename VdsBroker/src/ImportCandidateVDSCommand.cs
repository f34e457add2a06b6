/*
 * Imports a candidate from a path into a storage domain through the IRS proxy and returns the Guid
 * from the reply, which is held in the inherited uuidReturn field. Only the base image under the
 * first key of BaseImageIDs is sent. Rollback tries to delete every volume listed in BaseImageIDs
 * and then hands over to BaseRollback.
 */
using System;
using System.Linq;
using VdcDAL;
using VdcCommon;
using VdcCommon.VDSCommands;
using System.Transactions;

using VdcCommon.VdcQueries;
using VdcCommon.Errors;
using VdcCommon.Ovf;
using VdcCommon.AsyncTasks;

namespace VdsBroker
{
    internal class ImportCandidateVDSCommand : IrsCreateCommand
    {
        #region c'tor
        internal ImportCandidateVDSCommand(ImportCandidateVDSCommandParameters parameters)
            : base(parameters) { }

        protected ImportCandidateVDSCommandParameters ImportParameters
        {
            get
            {
                return Parameters as ImportCandidateVDSCommandParameters;
            }
        }
        #endregion


        protected override void ExecuteIrsBrokerCommand()
        {
            // An empty BaseImageIDs makes the [0] index throw ArgumentOutOfRangeException before
            // the proxy is called.
            string baseImgKey = ImportParameters.BaseImageIDs.Keys.ToList<string>()[0];
            // Force is sent lowercased, so true becomes "true", and the import path loses any
            // trailing slashes.
            uuidReturn = IrsProxy.importCandidate(
                ImportParameters.StorageDomainId.ToString(),
                ImportParameters.CandidateID,
                ImportParameters.BaseID.ToString(),
                ImportParameters.BaseImageIDs[baseImgKey].ToString(),
                ImportParameters.ImportPath.TrimEnd('/'),
                ImportEnumsManager.CandidateSourceString(ImportParameters.CandidateSource),
                ImportParameters.Force.ToString().ToLower());

            ProceedProxyReturnValue();
            ReturnValue = new Guid(uuidReturn.mUuid);
        }

        public override void Rollback(Enlistment enlistment)
        {
            //If it failed, try to delete all images that may have been copied.  
            foreach (Guid id in ImportParameters.BaseImageIDs.Values)
            {
                try
                {
                    // Each id is deleted in its own call within ImageGroupId, and exceptions are
                    // swallowed, so one failed delete does not stop the rest.
                    IrsProxy.deleteVolume(ImportParameters.StorageDomainId.ToString(), ImportParameters.StoragePoolId.ToString(), ImportParameters.ImageGroupId.ToString(), new string[] { id.ToString() }, "false");
                }
                catch
                {
                    //what else to do?
                }
            }

            // Runs after the delete attempts, whether or not they succeeded.
            BaseRollback(enlistment);
        }
    }
}
