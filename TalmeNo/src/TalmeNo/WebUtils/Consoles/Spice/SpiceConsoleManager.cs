/*
 * Builds the browser-side JavaScript that starts a SPICE console for one VM. BuildOptionsHash adds
 * four SPICE settings to the shared option dictionary. Connect works in order: it may log the user
 * into the guest, sets a one-time ticket on the VM, reads security, hotkey and USB settings
 * through configuration queries, resolves the display address and certificates, and formats it all
 * into a $create call for a Brironor.SpiceOpener component. The out overload returns the
 * scheduling call and hands the function definition back through functionsString, while the second
 * overload joins both. GetShowConsoleFunctionScript supplies a helper that re-shows an opener that
 * already exists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TalmeNo.WebUtils.Consoles.Base;
using TalmeNo.WebUtils;
using VdcUtils;
using VdcCommon.VdcAction;
using System.Web;
using VdcCommon.VdcQueries;
using VdcDAL;
using WebUtils;

namespace TalmeNo.WebUtils.Consoles.Spice
{
    public class SpiceConsoleManager
    {            
        /// <summary>
        /// Uses the same key scheme as the other option builders: each ClientHashKeys value cast to
        /// int and turned into a string. Add throws on any key already present in the base hash.
        /// </summary>
        public static Dictionary<string, string> BuildOptionsHash( string appURL, string clientStateFieldID, 
                                                                    string disconnectLinkID, string protocolID,
                                                                    string displayID,string enableCtrlAltDeleteSending,
                                                                    string enableUsbAutoShare, string noTaskMgrExecution)
        {

           Dictionary<string, string> optionsHash =  BaseConsoleUtils.BuildOptionsHash(appURL, clientStateFieldID, disconnectLinkID, protocolID);
           optionsHash.Add(((int)(ClientHashKeys.DisplayID)).ToString(), displayID);
           optionsHash.Add(((int)(ClientHashKeys.EnableCtrlAltDeleteSending)).ToString(), enableCtrlAltDeleteSending);
           optionsHash.Add(((int)(ClientHashKeys.EnableUSBAutoShare)).ToString(), enableUsbAutoShare);
           optionsHash.Add(((int)(ClientHashKeys.NoTaskMgrExecution)).ToString(), noTaskMgrExecution);

           return optionsHash;        
        }

        public static string Connect(VM desktop, string legalVmId, Dictionary<string, string> optionsHash, bool isAdmin, bool ssoEnabled,out string functionsString)
        {
            // Set first so that every early return below leaves the out value empty rather than
            // unassigned.
            functionsString = string.Empty;

            // SSO is tried only for non-admin users on a desktop that reports an agent. A failure
            // is logged and the connection goes on without it.
            if (desktop.HasAgent && !isAdmin)
            {

                if (ssoEnabled)
                {
                    QLogger.Instance.InfoFormat(
                        "SpiceConsoleManager::Connect: Attempting to perform SSO on Desktop '{0}'.",
                        desktop.vm_name);
                    VdcReturnValueBase returnValue = ActionsGeneral.RunAFrontendAction(
                      VdcActionType.VmLogon, new VmOperationParameterBase(desktop.vm_guid));
                    if (returnValue == null || !returnValue.Succeeded)
                    {
                        QLogger.Instance.ErrorFormat(
                            "SpiceConsoleManager::Connect: Failed to perform SSO on Destkop '{0}', continuing without SSO.",
                            desktop.vm_name);
                    }
                }

            }

            // The same one-time password is set on the VM through SetVmTicket and embedded as the
            // client's Password, so both sides hold one value. If the ticket cannot be set,
            // Connect returns an empty string and produces no script.
            string OTP = Ticketing.GenerateOTP();

            VdcReturnValueBase returnVal = ActionsGeneral.RunAFrontendAction(VdcActionType.SetVmTicket,
                                       new SetVmTicketParameters(desktop.vm_guid, OTP,
                                                                 120,
                                                                 HttpContext.Current.Request.UserHostAddress));


            if (returnVal == null || !returnVal.Succeeded)
            {
                QLogger.Instance.ErrorFormat("SpiceConsoleManager::Connect: Failed in 'SetVmTicket' for Destkop '{0}', not connecting.", desktop.vm_name);
                return string.Empty;
            }

            
            #region Spice TLS/SRTP & Spice display protocolID security methods
            
            // Both stay null unless SpiceUsesSsl is true. A null value drops its property from the
            // generated literal entirely.
            string cipherSuite = null;
            string sslChannels = null;
            VdcQueryReturnValue returnValue2 = ActionsGeneral.RunFrontendQuery(
                    VdcQueryType.GetConfigurationValue,
                    new GetConfigurationValueParameters(ConfigurationValues.SpiceUsesSsl));
            if (returnValue2 != null && (bool)returnValue2.ReturnValue)
            {
                returnValue2 = ActionsGeneral.RunFrontendQuery(
                   VdcQueryType.GetConfigurationValue,
                   new GetConfigurationValueParameters(ConfigurationValues.CipherSuite));
                if (returnValue2 != null)
                {
                    cipherSuite = returnValue2.ReturnValue.ToString();
                }

                returnValue2 = ActionsGeneral.RunFrontendQuery(
                  VdcQueryType.GetConfigurationValue,
                  new GetConfigurationValueParameters(ConfigurationValues.SpiceSecureChannels));
                if (returnValue2 != null)
                {
                    sslChannels = returnValue2.ReturnValue.ToString();
                }
            }
            #endregion Spice TLS/SRTP & Spice display protocolID security methods

            #region Spice secret client menu combinations keys
            // Hotkeys default to shift+f11 and shift+f12 and are replaced only by a non-empty
            // configured string.
            string spiceCtrlShiftFSecretCombination = "shift+f11";
            returnValue2 = ActionsGeneral.RunFrontendQuery(
                  VdcQueryType.GetConfigurationValue,
                  new GetConfigurationValueParameters(ConfigurationValues.SpiceToggleFullScreenKeys));
            if (returnValue2 != null && !string.IsNullOrEmpty((string)returnValue2.ReturnValue))
            {
                spiceCtrlShiftFSecretCombination = (string)returnValue2.ReturnValue;
            }

            string spiceCtrlShiftGSecretCombination = "shift+f12";
            returnValue2 = ActionsGeneral.RunFrontendQuery(
                 VdcQueryType.GetConfigurationValue,
                 new GetConfigurationValueParameters(ConfigurationValues.SpiceReleaseCursorKeys));
            if (returnValue2 != null && !string.IsNullOrEmpty((string)returnValue2.ReturnValue))
            {
                spiceCtrlShiftGSecretCombination = (string)returnValue2.ReturnValue;
            }
            #endregion

            // TranslateSpiceKeys splits the combination on '+', looks each part up in the
            // SpiceRedKeys resource (falling back to the part itself) and rejoins the parts with
            // '+'. The resolved hint is then appended to the window title.
            string spiceHint = GlobalResourcesHandler.TranslateSpiceKeys(spiceCtrlShiftGSecretCombination);
            List<string> resources = new List<string>();

            resources.Add(GlobalResourcesHandler.GetString("Consoles", "SPICE_TITLE_PRESS_TO_RELEASE_CURSOR__PARAM_KEYS"));
            resources.Add(string.Format("$KeysCombination {0}", spiceHint));
            string spiceCursorHint = FrontendErrorTranslatorForWeb.Instance.ResolveMessages(resources)[0];
            // The "%d" is kept as literal text, because string.Format replaces only braced slots,
            // and it reaches the client inside the title string.
            string openerTitle = string.Format("{0}:%d - {1}", desktop.vm_name, spiceCursorHint );
            openerTitle = GenericScriptHandler.ConvertToJsStyle_Apos(openerTitle);

            returnValue2 = ActionsGeneral.RunFrontendQuery(
                VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(ConfigurationValues.EnableUSBAsDefault));
            // USB is on only when EnableUSBAsDefault is true and the VM's usb_policy is Enabled. A
            // null query result leaves it off. The flag picks both the menu variant and the listen
            // port.
            bool usbEnabled = false;
            if (returnValue2 != null)
            {
                usbEnabled = (bool)returnValue2.ReturnValue ? (desktop.usb_policy == UsbPolicy.Enabled) : false;
            }

            string menu = isAdmin ? SpiceMenu.generateAdminSpiceMenu(desktop, usbEnabled) :
                                    SpiceMenu.generateUserSpiceMenu(usbEnabled);

            int port = usbEnabled ? CommonWebConf.SpiceDefaultUsbPort : CommonWebConf.SpiceDisableUsbListenPort;

            string usbFilter = SpiceMenu.GetUsbFilter();

            string[] usbResources =
                {
                    GlobalResourcesHandler.GetString("Consoles", "MENU_USB_DEVICES_TEXT"),
                    GlobalResourcesHandler.GetString("Consoles", "MENU_NO_USB_DEVICES"),
                    GlobalResourcesHandler.GetString("Consoles", "MENU_USB_REDIRECTOR_NOT_INSTALLED")
                };
            
            // The three USB menu texts are sent to the client as one comma-joined string.
            string usbMenuItemStrings = string.Join(",",usbResources);
            usbMenuItemStrings = GenericScriptHandler.ConvertToJsStyle_Apos(usbMenuItemStrings);

            // Absent options default to "true" for Ctrl+Alt+Del sending and for no-task-manager
            // execution, to the literal "null" for USB auto share, and to "1" for the display ID.
            // The template inserts these unquoted, so they become JavaScript literals.
            string enableCtrlAltDel = optionsHash.ContainsKey(((int)(ClientHashKeys.EnableCtrlAltDeleteSending)).ToString()) ?
                                                              optionsHash[((int)(ClientHashKeys.EnableCtrlAltDeleteSending)).ToString()] : "true";

            string enableNoTaskMgrExecution = optionsHash.ContainsKey(((int)(ClientHashKeys.NoTaskMgrExecution)).ToString()) ?
                                                              optionsHash[((int)(ClientHashKeys.NoTaskMgrExecution)).ToString()] : "true";

            string enableUsbAutoShare = optionsHash.ContainsKey(((int)(ClientHashKeys.EnableUSBAutoShare)).ToString()) ?
                                                              optionsHash[((int)(ClientHashKeys.EnableUSBAutoShare)).ToString()] : "null";

            string displayID = optionsHash.ContainsKey(((int)(ClientHashKeys.DisplayID)).ToString()) ?
                                                              optionsHash[((int)(ClientHashKeys.DisplayID)).ToString()] : "1";

            string SERVICE_URI = CommonWebConf.SpiceWebServiceRelativePath;

            // A missing display port, and likewise a missing secure port, becomes -1 in the
            // script.
            int displayNum = desktop.display == null ? -1 : (int)desktop.display;

            // The host is needed both as a fallback display address and for the certificate
            // subject. When run_on_vds is null, the query gets the default value of its type.
            VDS host = ActionsGeneral.RunFrontendQuery(VdcQueryType.GetVdsByVdsId, new GetVdsByVdsIdParameters(desktop.run_on_vds.GetValueOrDefault())).ReturnValue as VDS;

            string displayIp = desktop.display_ip;
            // An empty or "0" display_ip falls back to the host's host_name. Without a host there
            // is no address, and Connect returns an empty string.
            if ( String.IsNullOrEmpty(displayIp) || displayIp == "0")
            {
                if (host == null)
                {
                    QLogger.Instance.ErrorFormat("SpiceConsoleManager::Connect: Failed to get run-on-vds for Destkop '{0}', not connecting.", desktop.vm_name);
                    return string.Empty;
                }
                displayIp = host.host_name;
            }

            int securedPort = desktop.display_secure_port == null ? -1 : (int)desktop.display_secure_port;            
            // AdminConsole is "true" whenever SpiceAdminConsole is set. Otherwise it is "false"
            // only for a desktop with the SPICE driver.
            string adminConsole = CommonWebConf.SpiceAdminConsole ? "true" : desktop.HasSpiceDriver? "false" : "true";
            //fullScreen config value is ignored if the console isn't the spice driver
            string fullScreen = (CommonWebConf.SpiceFullScreen && desktop.HasSpiceDriver).ToString().ToLower();

            QLogger.Instance.DebugFormat("SPICEProtocol:Connect: Attempting to connect to '{0}', vm_host: {1}.", desktop.vm_name, desktop.vm_host.Split(' ')[0]);

            string certificateSubject = null, caCertificate = null;

            // Unlike the first SpiceUsesSsl query, this one passes the VM cluster's compatibility
            // version. TLS is still assumed on if the query returns null.
            bool isTlsEnabled = true;
            returnValue2 = ActionsGeneral.RunFrontendQuery(
            VdcQueryType.GetConfigurationValue,
            new GetConfigurationValueParameters(ConfigurationValues.SpiceUsesSsl) { Version = desktop.vds_group_compatibility_version == null ? null : desktop.vds_group_compatibility_version.ToString() } );
            if (returnValue2 != null)
            {
                isTlsEnabled = (bool) returnValue2.ReturnValue;
            }

            if(isTlsEnabled)
            {
    		    // The certificate subject is fetched only when a host was found. A missing subject
    		    // or CA certificate leaves that value null, which string concatenation renders as
    		    // empty text.
    		    returnValue2 = host == null ? null : ActionsGeneral.RunFrontendQuery(
                    VdcQueryType.GetVdsCertificateSubjectByVdsId, 
                    new GetVdsByVdsIdParameters(host.vds_id));
                if (returnValue2 != null)
                {
                    certificateSubject = ((string)returnValue2.ReturnValue);
                }
                
                returnValue2 = ActionsGeneral.RunFrontendQuery(
                    VdcQueryType.GetCACertificate, 
                    new VdcQueryParametersBase());
				if (returnValue2.Succeeded && returnValue2.ReturnValue != null)
                {
                    caCertificate = ((string)returnValue2.ReturnValue);
					caCertificate = GenericScriptHandler.ConvertToJsStyle_Apos(caCertificate);
                }
            }

            // Doubled braces are literal braces for string.Format. Some argument slots splice an
            // extra property into a quoted value: with OTP "abc" and cipher suite "X", '{7}{8}'
            // expands to Password:'abc', CipherSuite:'X', and the template's closing quote ends
            // the inserted value. SecuredPort with SSLChannels, and hostName with
            // CertificateSubject and CACertificate, work the same way. An empty slot leaves only
            // the original property.
            string functionsScript = string.Format(@"
						function create_console_{0}()
						{{
				            var opener = $find('opener_{0}');

				            if (opener == null) 
                            {{
						        $create(Brironor.SpiceOpener, {{id:'opener_{0}', guid:'{1}', clientStateFieldID:'{2}', version:'{3}', title:'{4}', hostIP:'{5}', port:'{6}', Password:'{7}{8}', dynamicMenu:'{9}', UsbFilter:'{10}', UsbMenuItemStrings:'{11}', fullScreen:{12}, SendCtrlAltDelete:{13}, NoTaskMgrExecution:{14}, servicePath:'{15}', disconnectLinkID:'{16}', UsbListenPort:{17}, AdminConsole:{18}, NumberOfMonitors:{19}, app_url: '{20}', protocolID: '{21}', SecuredPort: '{22}{23}', hostName:'{24}{25}', ReleaseCursorHotKey: '{26}', ToggleFullScreenHotKey: '{27}', UsbAutoShare: {28}, displayID: {29}, openerName: '{30}'}}, null, null, null);
						    }}
                            else
                            {{
                                try
							    {{
								    opener.show();
							    }}
							    catch(ex){{}}
                            }}
                        }}                        
					",
                                             legalVmId, desktop.vm_guid, optionsHash[((int)(ClientHashKeys.ClientStateFieldID)).ToString()],
                                             CommonWebConf.SpiceVersion, openerTitle,
                                             displayIp, displayNum,
                                             OTP, cipherSuite == null? "" : "', CipherSuite:'"+ cipherSuite, menu, usbFilter, usbMenuItemStrings, fullScreen,
                                             enableCtrlAltDel,
                                             enableNoTaskMgrExecution,
                                             string.Format("{0}{1}", optionsHash[((int)(ClientHashKeys.AppUrl)).ToString()],
                                             SERVICE_URI), optionsHash[((int)(ClientHashKeys.DisconnectLinkID)).ToString()],
                                             port,
                                             adminConsole,
                                             desktop.num_of_monitors,
                                             optionsHash[((int)(ClientHashKeys.AppUrl)).ToString()],
                                             optionsHash[((int)(ClientHashKeys.ProtocolId)).ToString()], securedPort.ToString(), 
                                             sslChannels == null ? "" : "', SSLChannels: '"+ sslChannels, desktop.vm_host.Split(' ')[0],
                                             isTlsEnabled ? "', CertificateSubject: '" + certificateSubject + "', CACertificate: '" + caCertificate : "",
                                             spiceCtrlShiftGSecretCombination, spiceCtrlShiftFSecretCombination, 
                                             enableUsbAutoShare.ToString().ToLower(), displayID, GenericScriptHandler.ConvertToJsStyle_Apos(desktop.vm_name));

            // The definition goes out through functionsString, and only the call that runs it
            // after 500 ms is returned.
            functionsString = functionsScript;

            string runtimeScript = 
                "window.setTimeout(\"create_console_" + legalVmId + "();\", 500);";

            return runtimeScript;
        }

        /// <summary>
        /// Returns the function definition followed by the scheduling call as one script. After an
        /// early failure both parts are empty, so the result is an empty string.
        /// </summary>
        public static string Connect(VM desktop, string legalVmId, Dictionary<string, string> optionsHash, bool isAdmin, bool ssoEnabled)
        {
            string functionsSript;
            string RuntimeScript = Connect(desktop, legalVmId, optionsHash, isAdmin, ssoEnabled, out functionsSript);
            
            return functionsSript + RuntimeScript;
        }

        /// <summary>
        /// The emitted ShowConsoleByOpenerId shows the opener with the given id and returns true,
        /// or returns false if no such component exists.
        /// </summary>
        public static string GetShowConsoleFunctionScript()
        {
            return @"
                    function ShowConsoleByOpenerId(openerID)
                    {
                        var showDetailsItemOpener = $find(openerID);
                        if(showDetailsItemOpener != null)
                        {
                            showDetailsItemOpener.show(); 
                            return true;
                        }

                        return false;
                    }";
        }
    }
}
