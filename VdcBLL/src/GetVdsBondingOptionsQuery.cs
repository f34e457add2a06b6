/*
 * Asks the host identified by the parameters for its bonding options through the resource manager,
 * then returns the option string for the named bond, or null when the command fails or the bond is
 * absent.
 */
using System.Collections.Generic;

using VdcCommon;
using VdcCommon.VdcQueries;
using VdcCommon.VDSCommands;

namespace VdcBLL
{
    internal class GetVdsBondingOptionsQuery : QueriesCommandBase
    {
        internal GetVdsBondingOptionsQuery(GetVdsBondingOptionsQueryParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            // The double cast through object reads the typed parameters from the base Parameters
            // property.
            string bondName = ((GetVdsBondingOptionsQueryParameters)(object)Parameters).BondName;
            int vdsId = ((GetVdsBondingOptionsQueryParameters)(object)Parameters).VdsId;

            VDSReturnValue vdsReturnValue = Backend.Instance.ResourceManager.RunVdsCommand(VDSCommandType.GetVdsBondingOptions, new VdsIdAndVdsVDSCommandParametersBase(vdsId));

            // initialize query return value
            QueryReturnValue.ReturnValue = null;

            // if the command execution succeeded, try extracting the required info.
            if (vdsReturnValue.Succeeded)
            {
                Dictionary<string, string> returnValue = (Dictionary<string, string>)vdsReturnValue.ReturnValue;
                // ContainsKey guards the indexer, which would throw KeyNotFoundException for a
                // missing bond.
                if (returnValue.ContainsKey(bondName))
                {
                    QueryReturnValue.ReturnValue = returnValue[bondName];
                }
            }
        }
    }
}
