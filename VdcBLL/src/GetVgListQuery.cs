using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;
using VdcDAL.DbBroker;
using VdcDAL;

namespace VdcBLL
{
    /// <summary>
    /// This class handled the request for the vglist information by using the VDS service
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetVgListQuery : QueriesCommandBase
    {
        internal GetVgListQuery(VdsIdParametersBase parameters)
            : base(parameters)
        {

        }

        /// <summary>
        /// This method is used to execute the query operation with the VDS service, leaving out the volume groups already known to the Db
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // Asks the host for its volume groups. A non-list or null return throws on the cast or
            // in the loop below.
            List<storage_domains> ret = (List<storage_domains>)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetVGList, 
                new VdsIdVDSCommandParametersBase((Parameters as VdsIdParametersBase).VdsId)).ReturnValue;
            // Only block-storage domains (FCP and iSCSI) are compared, since their storage field
            // holds the volume group id.
            List<storage_domains> allData = DbFacade.Instance.GetAllFromStorageDomains().Where(a => a.storage_type == StorageType.FCP || a.storage_type == StorageType.ISCSI).ToList();

            HashSet<string> existingVGs = new HashSet<string>();
            foreach (storage_domains dom in allData)
            {
                existingVGs.Add(dom.storage);
            }

            List<storage_domains> result = new List<storage_domains>();
            foreach (storage_domains dom in ret)
            {
                // Keeps only volume groups that have no domain id and whose id is not already
                // recorded in the database, leaving the ones free to use.
                if (dom.id == Guid.Empty && !existingVGs.Contains(dom.storage))
                {
                    result.Add(dom);
                }
            }

            QueryReturnValue.ReturnValue = result;
        }
    }
}
