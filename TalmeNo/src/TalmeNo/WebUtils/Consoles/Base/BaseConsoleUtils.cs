using System.Collections.Generic;
using ProvidersCommon;
using TalmeNo.WebUtils.Consoles.Spice;

namespace TalmeNo.WebUtils.Consoles.Base
{
    /// <summary>
    /// The keys of a console's options hash (the client-side options of the SPICE and RDP openers).
    /// Each key is the number of the console option it carries (BaseConsoleOptions,
    /// SpiceConsoleOptions, RdpConsoleOptions), written as a string.
    /// </summary>
    public enum ClientHashKeys
    {
        ClientStateFieldID = BaseConsoleOptions.ClientStateFieldID,
        DisconnectLinkID = BaseConsoleOptions.DisconnectLinkID,
        AppUrl = BaseConsoleOptions.AppURL,
        ProtocolId = BaseConsoleOptions.ProtocolID,

        EnableCtrlAltDeleteSending = SpiceConsoleOptions.EnableCtrlAltDeleteSending,
        NoTaskMgrExecution = SpiceConsoleOptions.NoTaskMgrExecution,
        EnableUSBAutoShare = SpiceConsoleOptions.EnableUsbAutoShare,
        DisplayID = SpiceConsoleOptions.DisplayID,

        UseLocalDrives = RdpConsoleOptions.UserLocalDrives,
        ShowRestoreButton = RdpConsoleOptions.ShowRestoreButton
    }

    /// <summary>
    /// What the SPICE and RDP console managers share.
    /// </summary>
    public static class BaseConsoleUtils
    {
        /// <summary>
        /// The options hash with the entries every console has; each console manager adds its own.
        /// </summary>
        public static Dictionary<string, string> BuildOptionsHash(string appURL, string clientStateFieldID,
                                                                  string disconnectLinkID, string protocolID)
        {
            Dictionary<string, string> optionsHash = new Dictionary<string, string>();
            optionsHash.Add(((int)ClientHashKeys.AppUrl).ToString(), appURL);
            optionsHash.Add(((int)ClientHashKeys.ClientStateFieldID).ToString(), clientStateFieldID);
            optionsHash.Add(((int)ClientHashKeys.DisconnectLinkID).ToString(), disconnectLinkID);
            optionsHash.Add(((int)ClientHashKeys.ProtocolId).ToString(), protocolID);
            return optionsHash;
        }
    }
}
