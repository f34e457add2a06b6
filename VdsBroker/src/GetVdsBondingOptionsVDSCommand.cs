/*
 * Gets the host's capabilities through the broker and turns them into a map from each bond name to
 * its bonding options string. ExecuteVdsBrokerCommand stores the reply in infoReturn, calls
 * ProceedProxyReturnValue, then parses infoReturn.mInfo with GetBondingOptions and stores the map
 * as the return value before marking success.
 */
using System.Collections.Generic;

namespace VdsBroker
{
    internal class GetVdsBondingOptionsVDSCommand : InfoVdsBrokerCommand
    {
        internal GetVdsBondingOptionsVDSCommand(VdcCommon.VDSCommands.VdsIdAndVdsVDSCommandParametersBase parameters)
            : base(parameters)
        { }

        protected override void ExecuteVdsBrokerCommand()
        {
            // infoReturn must be assigned before ProceedProxyReturnValue and the parsing below,
            // since both come after this call and the parsing reads its mInfo.
            infoReturn = Broker.getCapabilities();
            ProceedProxyReturnValue();
            VDSReturnValue.ReturnValue = GetBondingOptions(
                infoReturn.mInfo);
            VDSReturnValue.Succeeded = true;
        }

        private object GetBondingOptions(CookComputing.XmlRpc.XmlRpcStruct xmlRpcStruct)
        {
            Dictionary<string, string> bondingOptions = new Dictionary<string, string>();
            // If "bondings" is absent or not a struct, the loop is skipped and an empty dictionary
            // is returned rather than null.
            CookComputing.XmlRpc.XmlRpcStruct bondings = xmlRpcStruct["bondings"] as CookComputing.XmlRpc.XmlRpcStruct;
            if (bondings != null)
            {
                // Iterate over the bond names
                foreach (string key in bondings.Keys)
                {
                    // Get all bond's data
                    CookComputing.XmlRpc.XmlRpcStruct bond = bondings[key] as CookComputing.XmlRpc.XmlRpcStruct;
                    // A bond that is not a struct or has no "cfg" entry is left out of the map,
                    // while one with a cfg struct but no BONDING_OPTS maps to null. For example,
                    // bond0 whose cfg holds BONDING_OPTS "mode=4" gives bond0 → "mode=4", and
                    // bond1 with an empty cfg gives bond1 → null.
                    if (bond != null && bond["cfg"] != null)
                    {
                        CookComputing.XmlRpc.XmlRpcStruct cfg = bond["cfg"] as CookComputing.XmlRpc.XmlRpcStruct;
                        if (cfg != null && cfg["BONDING_OPTS"] != null)
                            bondingOptions.Add(key, cfg["BONDING_OPTS"].ToString());
                        else // Return null if no relevant data
                            bondingOptions.Add(key, null);
                    }
                }
            }

            return bondingOptions;
        }
    }
}
