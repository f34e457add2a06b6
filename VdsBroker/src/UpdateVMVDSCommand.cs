/*
 * Sends updated VM definitions for a storage pool through the IRS proxy, one struct per VM, and
 * then handles the reply. The target call depends on whether a storage domain id is given.
 */
using System;
using System.Collections.Generic;
using VdcDAL;
using VdcDAL.DbBroker;
using VdcUtils;
using CookComputing.XmlRpc;
using VdcCommon.VDSCommands;
using System.Linq;


namespace VdsBroker{
    class UpdateVMVDSCommand : IrsBrokerCommand    {
        internal UpdateVMVDSCommand(UpdateVMVDSCommandParameters parameters)
            : base(parameters)
        {
        }

        private UpdateVMVDSCommandParameters UpdateParameters
        {
            get
            {
                return Parameters as UpdateVMVDSCommandParameters;
            }
        }

        protected override void ExecuteIrsBrokerCommand()
        {
            XmlRpcStruct[] vmDataList = BuildVmsStuctListFromParameters();

            // Guid.Empty selects updateVM; any other domain id selects updateVMInImportExport with
            // that id.
            if (UpdateParameters.StorageDomainId == Guid.Empty)
                status = IrsProxy.updateVM(IrsBaseVDSCommandParametersValue.StoragePoolId.ToString(), vmDataList);
            else
                status = IrsProxy.updateVMInImportExport(IrsBaseVDSCommandParametersValue.StoragePoolId.ToString(),
                                            vmDataList,
                                            UpdateParameters.StorageDomainId.ToString());

            ProceedProxyReturnValue();
        }

        /// <summary>
        /// Each InfoDictionary entry maps a VM id to its ovf text and its image ids; the array is
        /// sized to Count and filled in enumeration order.
        /// </summary>
        private XmlRpcStruct[] BuildVmsStuctListFromParameters()
        {
            XmlRpcStruct[] changeVmDataList = new XmlRpcStruct[UpdateParameters.InfoDictionary.Count];

            int counter = 0;
            foreach (KeyValuePair<Guid, KeyValuePair<string, List<Guid>>> kvp in UpdateParameters.InfoDictionary)
            {
                XmlRpcStruct struct1 = new XmlRpcStruct();
                struct1.Add("vm", kvp.Key.ToString());
                struct1.Add("ovf", kvp.Value.Key);
                string[] arr = kvp.Value.Value.Select(a => a.ToString()).ToArray();
                // Image ids are joined with commas and no spaces; for example, two ids A and B
                // give "A,B".
                struct1.Add("imglist", String.Join(",", arr));

                changeVmDataList[counter] = struct1;
                counter++;
            }

            return changeVmDataList;
        }
    }
}
