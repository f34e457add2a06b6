/*
 * Lists the MAC addresses of the local machine's network adapters that have IP enabled, read
 * through WMI's Win32_NetworkAdapterConfiguration class in the order WMI returns them; the list is
 * empty when none qualify.
 */
using System.Collections.Generic;
using VdcDAL.DbBroker;
using VdcDAL;
using VdcCommon;
using System.Management;
using VdcCommon.VdcQueries;


namespace VdcBLL
{
    internal class GetMACAddressQuery : QueriesCommandBase
    {
        internal GetMACAddressQuery(VdcQueryParametersBase parameters) : base(parameters)
        {
        }
        protected override void ExecuteQueryCommand()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            List<string> macsList = new List<string>();
            foreach (ManagementObject mo in moc)
            {
                if(mo!=null)
                {
                    // IPEnabled is cast straight to bool, so only adapters reporting true add an
                    // address.
                    if ((bool)mo["IPEnabled"])
                    {
                        macsList.Add(mo["MacAddress"].ToString());
                    }
                    mo.Dispose();
                }
            }
            QueryReturnValue.ReturnValue = macsList;
        }
    }
}
