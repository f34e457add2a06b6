using System;
using System.Collections.Generic;
using System.Linq;
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;
using VdcDAL;
using VdcCommon.VDSCommands;

namespace VdcBLL
{
    /// <summary>
    /// This class is used to query the device information
    /// 
    /// </summary>
    /// <seealso cref="VdcBLL.QueriesCommandBase"/>
    internal class GetDeviceListQuery : QueriesCommandBase
    {
        internal GetDeviceListQuery(GetDeviceListQueryParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// The as-cast yields null for a wrong parameter type.
        /// </summary>
        private GetDeviceListQueryParameters ParametersData
        {
            get
            {
                return Parameters as GetDeviceListQueryParameters;
            }
        }


        /// <summary>
        /// This method is used to execute the query with the requested information
        /// 
        /// </summary>
        protected override void ExecuteQueryCommand()
        {
            // query runs on all devices including already assigned
            var result = ((List<LUNs>)Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetDeviceList,
                                                new GetDeviceListVDSCommandParameters(ParametersData.VdsId, ParametersData.StorageType)).ReturnValue)
                                    .Where(a => String.IsNullOrEmpty(a.volume_group_id)).ToList();

            //add all luns that exists in the DB
            List<LUNs> allData = DbFacade.Instance.GetAllFromLuns();
            // Dictionary.Add throws on a duplicate LUN_id, so the database must hold each LUN id
            // only once.
            Dictionary<string, LUNs> exisitingLUNs = new Dictionary<string, LUNs>();
            foreach (LUNs lun in allData)
            {
                exisitingLUNs.Add(lun.LUN_id, lun);
            }

            List<LUNs> filteredResult = new List<LUNs>();
            foreach (LUNs lun in result)
            {
                //if the lun does not exist in the DB, add it to the list
                //this is how we filter existings LUNs from the VDS return value
                if (!exisitingLUNs.ContainsKey(lun.LUN_id))
                {
                    filteredResult.Add(lun);
                }
            }

            QueryReturnValue.ReturnValue = filteredResult;
        }
    }
}
