/*
 * Builds the Spice client's context menu as one text string and runs the actions picked from it.
 * The user menu holds only the shared part: Ctrl+Alt+Del, full-screen toggle and a special-keys
 * popup. The admin menu adds a CD popup listing the VM's ISO images, plus Play, Pause and Stop
 * items. While building the admin menu, each generated item id is mapped to an ISO name, an eject
 * marker or a command GUID. That map is stored in the HTTP session. HandleSpiceMenuItem later
 * reads it back to turn a clicked id into a VM action, so it depends on generateAdminSpiceMenu
 * having run earlier in the same session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VdcCommon.VdcQueries;
using System.Web;
using Brironor.MetaPortal.Providers;
using VdcCommon.VdcAction;
using System.IO;
using System.Web.Caching;
using System.Web.UI;
using VdcCommon;
using VdcCommon.Errors;
using VdcDAL;
using WebUtils;

namespace TalmeNo.WebUtils.Consoles.Spice
{
    public static class SpiceMenu
    {
        /// <summary>
        /// Fixed ids for built-in commands. Generated ids count up from 1 and stay far below these
        /// unless a CD list has thousands of entries.
        /// </summary>
        private const int ID_SYS_MENU_DISCONNECT = 0x1200; //4608
        private const int ID_SYS_MENU_SEND_ALT_CTRL_DEL = 0x1300; //4864
        private const int ID_SYS_MENU_TOGGLE_FULL_SCREEN = 0x1400; //5120
        private const int ID_SYS_MENU_SEND_SHIFT_F11 = 0x1500;
        private const int ID_SYS_MENU_SEND_SHIFT_F12 = 0x1600;
        private const int ID_SYS_MENU_SEND_CTRL_ALT_END = 0x1700;

        /// <summary>
        /// Each record is "parent\rid\rtext\rflags\n". Here \r and \n are literal backslash
        /// escapes, not control characters, so the string can sit inside a script literal. The
        /// return value is the next free id: the special-keys popup takes id 1, splitterID then
        /// becomes 2, and 2 is returned. Its children use splitterID - 1, which is 1, as their
        /// parent.
        /// </summary>
        private static int generateCommonSpiceMenu(bool isUsbEnabled, out string ret)
        {
            ret = string.Empty;
            int splitterID = 1;

            System.Text.StringBuilder menuBuilder = new System.Text.StringBuilder();

            // Falls back to "shift+f11" when the configuration query returns nothing or an empty
            // string. The F12 key below falls back to "shift+f12" in the same way.
            string f11 = "shift+f11";
            VdcQueryReturnValue vdcValueF11 = ActionsGeneral.RunFrontendQuery(
                VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(ConfigurationValues.SpiceToggleFullScreenKeys));
            if (vdcValueF11 != null && !string.IsNullOrEmpty((string)vdcValueF11.ReturnValue))
                f11 = (string)vdcValueF11.ReturnValue;
            string keyF11 = GlobalResourcesHandler.TranslateSpiceKeys(f11);

            string f12 = "shift+f12";
            VdcQueryReturnValue vdcValueF12 = ActionsGeneral.RunFrontendQuery(
                VdcQueryType.GetConfigurationValue,
                new GetConfigurationValueParameters(ConfigurationValues.SpiceReleaseCursorKeys));
            if (vdcValueF12 != null && !string.IsNullOrEmpty((string)vdcValueF12.ReturnValue))
                f12 = (string)vdcValueF12.ReturnValue;
            string keyF12 = GlobalResourcesHandler.TranslateSpiceKeys(f12);

            //send CTRL+ALT+DEL String
            string str_ctrl_alt_del = GlobalResourcesHandler.GetString("Consoles", "MENU_SEND_CTRL_ALT_DEL_TEXT");
            menuBuilder.AppendFormat(
                "{0}\\r{1}\\r{2}\\r{3}\\n",
                0, // parent id
                ID_SYS_MENU_SEND_ALT_CTRL_DEL, // menu id
                str_ctrl_alt_del, // text to view
                0); // flags: regular

            //Toggle Full Screen
            List<string> tokens = new List<string>();
            // The message text and a "$KeyCombination <keys>" token are resolved together, and the
            // first resolved string becomes the item label.
            tokens.Add(GlobalResourcesHandler.GetString("Consoles", "MENU_TOGGLE_FULL_SCREEN_TEXT"));
            tokens.Add(string.Format("$KeyCombination {0}", keyF11));
            string str_toggle_full_screen = FrontendErrorTranslatorForWeb.Instance.ResolveMessages(tokens)[0];

            menuBuilder.AppendFormat(
                "{0}\\r{1}\\r{2}\\r{3}\\n",
                0, // parent id
                ID_SYS_MENU_TOGGLE_FULL_SCREEN, // menu id
                escapeMenuText(str_toggle_full_screen), // text to view
                0); // flags: regular

            // Flag 4 makes this a popup whose id, 1, is the parent of the three key-sending items
            // below.
            string str_special_keys = GlobalResourcesHandler.GetString("Consoles", "MENU_SPECIAL_KEYS_TEXT");
            menuBuilder.AppendFormat(
                "{0}\\r{1}\\r{2}\\r{3}\\n",
                0, // parent id
                splitterID, // menu id
                str_special_keys, // text to view
                4); // flags: popup
            splitterID++;

            // Shift + F11
            tokens.Clear();
            tokens.Add(GlobalResourcesHandler.GetString("Consoles", "MENU_SEND_KEY_COMBINATION_TEXT"));
            tokens.Add(string.Format("$KeyCombination {0}", keyF11));
            string str_send_key_combination = FrontendErrorTranslatorForWeb.Instance.ResolveMessages(tokens)[0];
            // Parent splitterID - 1 puts this item under the special-keys popup.
            menuBuilder.AppendFormat(
                "{0}\\r{1}\\r{2}\\r{3}\\n",
                splitterID - 1, // parent id
                ID_SYS_MENU_SEND_SHIFT_F11, // menu id
                escapeMenuText(str_send_key_combination), // text to view
                0); // flags: regular        
            // Shift + F12
            tokens.Clear();
            tokens.Add(GlobalResourcesHandler.GetString("Consoles", "MENU_SEND_KEY_COMBINATION_TEXT"));
            tokens.Add(string.Format("$KeyCombination {0}", keyF12));
            string str_send_key_combination2 = FrontendErrorTranslatorForWeb.Instance.ResolveMessages(tokens)[0];
            menuBuilder.AppendFormat(
                "{0}\\r{1}\\r{2}\\r{3}\\n",
                splitterID - 1, // parent id
                ID_SYS_MENU_SEND_SHIFT_F12, // menu id
                escapeMenuText(str_send_key_combination2), // text to view
                0); // flags: regular

            //send CTRL+ALT+End
            string str_ctrl_alt_end = GlobalResourcesHandler.GetString("Consoles", "MENU_SEND_CTRL_ALT_END_TEXT");
            menuBuilder.AppendFormat(
                "{0}\\r{1}\\r{2}\\r{3}\\n",
                splitterID - 1, // parent id
                ID_SYS_MENU_SEND_CTRL_ALT_END, // menu id
                str_ctrl_alt_end, // text to view
                0); // flags: regular        

            // The string is returned unescaped for quotes, because each public caller applies
            // convertToJScriptFriendly once to the finished menu.
            ret = menuBuilder.ToString();
            return splitterID;
        }

        /// <summary>
        /// The returned next id is discarded because the user menu adds no further items.
        /// </summary>
        public static string generateUserSpiceMenu(bool isUsbEnabled)
        {
            string commonPart;
            generateCommonSpiceMenu(isUsbEnabled, out commonPart);
            return convertToJScriptFriendly(commonPart);
        }
        /// <summary>
        /// An empty list is returned when the query gives null or does not succeed. The CD popup
        /// then holds only the eject item.
        /// </summary>
        private static List<string> GetIsoList(VM vm)
        {
            VdcQueryReturnValue vdcValue =
                ActionsGeneral.RunFrontendQuery(
                    VdcQueryType.GetAllIsoImagesList,
                    new GetAllIsoImagesListParameters(vm.storage_pool_id));
            if (vdcValue != null && vdcValue.Succeeded)
                return (List<string>)vdcValue.ReturnValue;

            return new List<string>();
        }
        /// <summary>
        /// Ids continue from the common part. Example with two ISO images: separator 2, CD popup 3,
        /// images 4 and 5, eject 6, separator 7, Play 8, Pause 9, Stop 10. Only the images, eject
        /// and the three commands go into the session map, because only they are actionable.
        /// </summary>
        public static string generateAdminSpiceMenu(VM vm, bool isUsbEnabled)
        {
            System.Text.StringBuilder MENU = new System.Text.StringBuilder();
            string commonPart;
            int splitter = generateCommonSpiceMenu(isUsbEnabled, out commonPart);

            MENU.Append(commonPart);

            MENU.AppendFormat(
                "{0}\\r{1}\\r{2}\\r{3}\\n",
                0, // parent id
                splitter, // menu id
                "-", // text to view
                1 // flags: separator
                );
            splitter++;

            string cdMenuName = GlobalResourcesHandler.GetString("Consoles", "MENU_CHANGE_CD_TEXT");
            MENU.AppendFormat(
                "{0}\\r{1}\\r{2}\\r{3}\\n",
                0, // parent id
                splitter, // menu id
                cdMenuName, // text to view
                4 // flags: popup
                );
            splitter++;

            Dictionary<int, string> isoIdMappings = new Dictionary<int, string>();
            // The popup's id is captured before the loop moves splitter on, so every image and the
            // eject item share this parent.
            int parent = splitter - 1;
            try
            {
                IEnumerable<String> ISOs = GetIsoList(vm);
                foreach (string isoImageName in ISOs)
                {
                    MENU.AppendFormat(
                        "{0}\\r{1}\\r{2}\\r{3}\\n",
                        parent, // parent id
                        splitter, // menu id
                        escapeMenuText(isoImageName), // text to view
                        0
                        ); // flags: regular
                    // Keys cannot repeat because splitter rises after every record. Duplicate ISO
                    // names therefore still get distinct ids.
                    isoIdMappings.Add(splitter, isoImageName);
                    splitter++;
                }
                string eject = GlobalResourcesHandler.GetString("Consoles", "MENU_EJECT_TEXT");
                MENU.AppendFormat(
                    "{0}\\r{1}\\r{2}\\r{3}\\n",
                    parent, // parent id
                    splitter, // menu id
                    eject, // text to view
                        0
                    ); // flags: regular
                // "[eject]" is a marker that HandleSpiceMenuItem turns into an empty disk name.
                isoIdMappings.Add(splitter, "[eject]");
                splitter++;
            }
            catch (VdcBLLException vdcEx)
            {
                // When listing throws VdcBLLException, a disabled placeholder (flag 2) is shown
                // under the CD popup in place of the eject item. Records already appended inside
                // the try stay in the menu.
                VdcUtils.QLogger.Instance.Error("error while retrieving CD images list.", vdcEx);
                string noImagesLocal = GlobalResourcesHandler.GetString("Consoles", "MENU_NO_IMAGES_WERE_FOUND_TEXT");
                MENU.AppendFormat(
                        "{0}\\r{1}\\r{2}\\r{3}\\n",
                        parent, // parent id
                        splitter, // menu id
                        noImagesLocal, // text to view
                        2
                        ); // flags: disabled           
                splitter++;
            }
            MENU.AppendFormat(
                "{0}\\r{1}\\r{2}\\r{3}\\n",
                0, // parent id
                splitter, // menu id
                "-", // text to view
                1 // flags: separator
                );
            splitter++;

            // Play String
            string str_play = GlobalResourcesHandler.GetString("Consoles", "MENU_PLAY_TEXT");
            MENU.AppendFormat(
                "{0}\\r{1}\\r{2}\\r{3}\\n",
                0, // parent id
                splitter, // menu id
                str_play, // text to view
                0
                ); // flags: regular
            // Command items map to GUID strings, so the handler can tell them apart from ISO names
            // by plain string comparison.
            isoIdMappings.Add(splitter, spiceMenuItems[(int)SpiceMenuOptions.Play]);
            splitter++;

            // Pause String
            string str_pause = GlobalResourcesHandler.GetString("Consoles", "MENU_PAUSE_TEXT");
            MENU.AppendFormat(
                "{0}\\r{1}\\r{2}\\r{3}\\n",
                0, // parent id
                splitter, // menu id
                str_pause, // text to view
                0
                ); // flags: regular
            isoIdMappings.Add(splitter, spiceMenuItems[(int)SpiceMenuOptions.Pause]);
            splitter++;

            //Stop String
            string str_stop = GlobalResourcesHandler.GetString("Consoles", "MENU_STOP_TEXT");
            MENU.AppendFormat(
                "{0}\\r{1}\\r{2}\\r{3}\\n",
                0, // parent id
                splitter, // menu id
                str_stop, // text to view
                0
                ); // flags: regular
            // Stop is the last item, so splitter is not advanced afterwards.
            isoIdMappings.Add(splitter, spiceMenuItems[(int)SpiceMenuOptions.Stop]);

            // regular: 0
            // separator: 1
            // disabled: 2
            // popup: 4

            HttpContext.Current.Session[CommonWebConf.SessionIsoIdToIsoName] = isoIdMappings;
            // The session map written just above is replaced on every call. The ids a later
            // HandleSpiceMenuItem receives must come from the most recently generated admin menu.
            return convertToJScriptFriendly(MENU.ToString());
        }

        /// <summary>
        /// Null is returned as is. U+2028 and U+2029 are also replaced because JavaScript treats
        /// them as line terminators inside a string literal.
        /// </summary>
        private static string escapeMenuText(string s)
        {
            if (s == null)
                return s;
            // backslashes are doubled; line breaks would split the menu record
            return s.Replace(@"\", @"\\")
                .Replace("\r", " ")
                .Replace("\n", " ")
                .Replace("\u2028", " ")
                .Replace("\u2029", " ");
        }

        /// <summary>
        /// This runs on the whole menu after escapeMenuText has handled each label. Example: a
        /// label Tom's\x becomes Tom's\\x and then Tom\'s\\x.
        /// </summary>
        private static string convertToJScriptFriendly(string s)
        {
            // ' is filtered on both sides...
            string ret = s.Replace(@"'", @"\'");
            return ret;
        }

        //Called by Jsp
        public static string[] spiceMenuItems =
        {
            "E360445D-D0C5-43cf-8F36-5725B4D72236", // Play
            "85EE2DBA-AEFF-4e9d-B94E-3FD959A55E90", // Pause
            "23FBFDA0-702F-4b30-BC4B-678A5ED3BB6B"  // Stop
        };
        // Called by Jsp
        public static string GetUsbFilter()
        {
            // The filter is cached in application state, which is shared by all sessions. If
            // reading the file fails for any reason, the built-in default is cached instead, and
            // the file is not tried again while that entry is set.
            if (HttpContext.Current.Application[CommonWebConf.ApplicationDefaultUsbFilter] == null)
            {
                try
                {
                    HttpContext.Current.Application[CommonWebConf.ApplicationDefaultUsbFilter] =
                        File.ReadAllText(CommonWebConf.SpiceUsbFilterFilePath);
                }
                catch
                {
                    HttpContext.Current.Application[CommonWebConf.ApplicationDefaultUsbFilter] = CommonWebConf.SpiceDefaultUsbFilter;
                }
            }
            return (string)HttpContext.Current.Application[CommonWebConf.ApplicationDefaultUsbFilter];
        }
        

        // Called by Jsp
        public static string HandleSpiceMenuItem(
            string guid,
            int menuId)
        {
            // A missing session map makes the indexer below throw NullReferenceException. An id
            // not in the map throws KeyNotFoundException.
            object isoList = HttpContext.Current.Session[CommonWebConf.SessionIsoIdToIsoName];
            Dictionary<int, string> isoDictionary = (Dictionary<int, string>)isoList;

            // A string that is not a valid GUID throws FormatException before any action runs.
            Guid desktopGuid = new Guid(guid);
            string menuItem = isoDictionary[menuId].ToString();
            if (menuItem == spiceMenuItems[(int)SpiceMenuOptions.Play])
            {
                    // The VM is fetched so its stateless flag can be carried into RunVmParams. If
                    // no VM comes back, nothing is started.
                    VdcQueryReturnValue queryRet =
                        ActionsGeneral.RunFrontendQuery(
                            VdcQueryType.GetVmByVmId,
                            new GetVmByVmIdParameters(desktopGuid));
                    if (queryRet != null && queryRet.ReturnValue != null && queryRet.ReturnValue is VM)
                    {
                        VM vm = queryRet.ReturnValue as VM;
                        ActionsGeneral.RunAFrontendAction(
                            VdcActionType.RunVm, 
                            new RunVmParams(
                                desktopGuid) { RunAsStateless = vm.is_stateless });
                    }
            }
            else if (menuItem == spiceMenuItems[(int)SpiceMenuOptions.Pause])
            {
                // Pause is carried out as a hibernate action on the VM.
                ActionsGeneral.RunAFrontendAction(
                    VdcActionType.HibernateVm,
                    new HibernateVmParameters(desktopGuid));
            }
            else if (menuItem == spiceMenuItems[(int)SpiceMenuOptions.Stop])
            {
                // Stop sends a shutdown action for the VM.
                ActionsGeneral.RunAFrontendAction(
                    VdcActionType.ShutdownVm,
                    new ShutdownVmParameters(desktopGuid, false));
            }
            else
            {
                // user choose a CD to be put in the VM.
                // it should already be in the dictionary of "dictionaryIdToIso"
                if (menuItem == "[eject]")
                    menuItem = string.Empty;

                // Any value that is not a command GUID is taken as an ISO name. An empty name,
                // coming from the eject marker, is passed as the disk.
                ActionsGeneral.RunAFrontendAction(
                    VdcActionType.ChangeDisk,
                    new ChangeDiskCommandParameters(
                        desktopGuid,
                        menuItem));
            }
            // Returns the ISO name, an empty string for eject, or the command's GUID string.
            return menuItem;
        }
    }

    /// <summary>
    /// Values 0 to 2 are indexes into SpiceMenu.spiceMenuItems.
    /// </summary>
    internal enum SpiceMenuOptions
    {
        Play,
        Pause,
        Stop,
    };

    /// <summary>
    /// These match the flag numbers written as literals in the fourth field of each menu record.
    /// </summary>
    internal enum SpiceMenuFlags
    {
        Regular = 0,
        Separator = 1,
        Disabled = 2,
        Popup = 4
    };
}
