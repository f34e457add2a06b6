/*
 * Asks VDS, through a GetVmsList command scoped to the requested pool and domain, for the VM ids
 * on an export domain and returns them as a List<string>.
 */
using System.Collections.Generic;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;

namespace VdcBLL
{
    internal class GetAllIdsFromExportDomainQuery : QueriesCommandBase
    {
        #region Ctor

        internal GetAllIdsFromExportDomainQuery(GetAllFromExportDomainQueryParamenters parameters)
            : base(parameters)
        {
        }

        #endregion Ctor

        #region Properties

        private GetAllFromExportDomainQueryParamenters GetAllFromExportDomainParamenters
        {
            get { return Parameters as GetAllFromExportDomainQueryParamenters; }
        }

        #endregion Properties

        #region Methods

        protected override void ExecuteQueryCommand()
        {
            VDSReturnValue retValue = Backend.Instance.ResourceManager.RunVdsCommand(
                VDSCommandType.GetVmsList,
                new GetVmsInfoVDSCommandParameters(GetAllFromExportDomainParamenters.StoragePoolId) { StorageDomainId = GetAllFromExportDomainParamenters.StorageDomainId });

            // The return value is read with an as-cast to string[] and copied into a new list, not
            // returned directly.
            string[] arr = retValue.ReturnValue as string[];
            QueryReturnValue.ReturnValue = new List<string>(arr);
        }

        #endregion Methods
    }
}
