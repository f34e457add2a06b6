/*
 * Builds setup text for a VM. It chooses a template file and product key from the VM's OS type,
 * loads the file, and replaces $...$ placeholders with domain, host name, credential, organization
 * and time zone values. GetSysPrep drives the flow, and LoadFile supplies the template text.
 * getTimeZone picks the time zone value, turning the ID into a number from timeZoneIndex for three
 * older OS types. The result is an empty string whenever no template applies or the template
 * cannot be read, and getTimeZone can write a default time zone back onto the VM.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Transactions;
using CookComputing.XmlRpc;
using VdsBroker;
using VdcDAL;
using VdcUtils;

namespace VdsBroker.VdsBroker
{
    public static class SysprepHandler
    {
        /// <summary>
        /// Maps time zone IDs to integers that getTimeZone puts in for $TimeZone$ on WindowsXP,
        /// Windows2003 and Windows2003x64. Keys must stay unique: the collection initializer calls
        /// Add, so a duplicate throws during type initialization and every later use of the class
        /// fails. Lookups are case-sensitive. The field is readonly, but the dictionary's contents
        /// can still be changed.
        /// </summary>
        public static readonly Dictionary<string, int> timeZoneIndex = new Dictionary<string, int>() {
                 {"Afghanistan Standard Time",175},
{"Alaskan Standard Time",3},
{"Arab Standard Time",150},
{"Arabian Standard Time",165},
{"Atlantic Standard Time",50},
{"AUS Central Standard Time",245},
{"AUS Eastern Standard Time",255},
{"Azores Standard Time",80},
{"Canada Central Standard Time",25},
{"Cape Verde Standard Time",83},
{"Caucasus Standard Time",170},
{"Cen. Australia Standard Time",250},
{"Central America Standard Time",33},
{"Central Asia Standard Time",195},
{"Central Europe Standard Time",95},
{"Central European Standard Time",100},
{"Central Pacific Standard Time",280},
{"Central Standard Time",20},
{"China Standard Time",210},
{"E. Africa Standard Time",155},
{"E. Australia Standard Time",260},
{"E. Europe Standard Time",115},
{"E. South America Standard Time",65},
{"Eastern Standard Time",35},
{"Egypt Standard Time",120},
{"Ekaterinburg Standard Time",180},
{"Fiji Standard Time",285},
{"FLE Standard Time",125},
{"GMT Standard Time",85},
{"Greenland Standard Time",73},
{"Greenwich Standard Time",90},
{"GTB Standard Time",130},
{"Hawaiian Standard Time",2},
{"India Standard Time",190},
{"Iran Standard Time",160},
{"Israel Standard Time",135},
{"Korea Standard Time",230},
{"Mexico Standard Time",30},
{"Mid-Atlantic Standard Time",75},
{"Mountain Standard Time",10},
{"Myanmar Standard Time",203},
{"N. Central Asia Standard Time",201},
{"Nepal Standard Time",193},
{"New Zealand Standard Time",290},
{"Newfoundland Standard Time",60},
{"North Asia East Standard Time",227},
{"North Asia Standard Time",207},
{"Pacific SA Standard Time",56},
{"Pacific Standard Time",4},
{"Romance Standard Time",105},
{"Russian Standard Time",145},
{"SA Eastern Standard Time",70},
{"SA Pacific Standard Time",45},
{"SA Western Standard Time",55},
{"Samoa Standard Time",1},
{"SE Asia Standard Time",205},
{"Singapore Standard Time",215},
{"South Africa Standard Time",140},
{"Sri Lanka Standard Time",200},
{"Taipei Standard Time",220},
{"Tasmania Standard Time",265},
{"Tokyo Standard Time",235},
{"Tonga Standard Time",300},
{"US Eastern Standard Time",40},
{"US Mountain Standard Time",15},
{"Vladivostok Standard Time",270},
{"W. Australia Standard Time",225},
{"W. Central Africa Standard Time",113},
{"W. Europe Standard Time",110},
{"West Asia Standard Time",185},
{"West Pacific Standard Time",275},
{"Yakutsk Standard Time",240} 
        };
        /// <summary>
        /// Returns the filled template for vm, or an empty string. hostName fills $ComputerName$
        /// and domain fills $JoinDomain$; every other value comes from Config.
        /// </summary>
        public static string GetSysPrep(VM vm, string hostName, string domain)
        {
            StringBuilder sysPrep = new StringBuilder();

            // Only the eight Windows types with a template path load text. The remaining listed
            // types, and any OS value not named here, leave sysPrep empty.
            switch (vm.StaticData.os)
            {
                case VmOsType.WindowsXP:
                    // Replace works on the builder's current text, so it must follow the Append.
                    // If LoadFile returned an empty string, this Replace finds nothing.
                    sysPrep.Append(LoadFile(Config.GetValue<string>(ConfigValues.SysPrepXPPath)));
                    sysPrep.Replace("$ProductKey$", Config.GetValue<string>(ConfigValues.ProductKey));
                    break;
                // Windows2003x64 and Windows2003 load the same SysPrep2K3Path template and differ
                // only in product key.
                case VmOsType.Windows2003x64:
                    sysPrep.Append(LoadFile(Config.GetValue<string>(ConfigValues.SysPrep2K3Path)));
                    sysPrep.Replace("$ProductKey$", Config.GetValue<string>(ConfigValues.ProductKey2003x64));
                    break;
                case VmOsType.Windows2003:
                    sysPrep.Append(LoadFile(Config.GetValue<string>(ConfigValues.SysPrep2K3Path)));
                    sysPrep.Replace("$ProductKey$", Config.GetValue<string>(ConfigValues.ProductKey2003));
                    break;
                case VmOsType.Windows2008:
                    sysPrep.Append(LoadFile(Config.GetValue<string>(ConfigValues.SysPrep2K8Path)));
                    sysPrep.Replace("$ProductKey$", Config.GetValue<string>(ConfigValues.ProductKey2008));
                    break;
                case VmOsType.Windows2008x64:
                    sysPrep.Append(LoadFile(Config.GetValue<string>(ConfigValues.SysPrep2K8x64Path)));
                    sysPrep.Replace("$ProductKey$", Config.GetValue<string>(ConfigValues.ProductKey2008x64));
                    break;
                case VmOsType.Windows2008R2x64:
                    sysPrep.Append(LoadFile(Config.GetValue<string>(ConfigValues.SysPrep2K8R2Path)));
                    sysPrep.Replace("$ProductKey$", Config.GetValue<string>(ConfigValues.ProductKey2008R2));
                    break;
                case VmOsType.Windows7x64:
                    sysPrep.Append(LoadFile(Config.GetValue<string>(ConfigValues.SysPrepWindows7x64Path)));
                    sysPrep.Replace("$ProductKey$", Config.GetValue<string>(ConfigValues.ProductKeyWindow7x64));
                    break;
                case VmOsType.Windows7:
                    sysPrep.Append(LoadFile(Config.GetValue<string>(ConfigValues.SysPrepWindows7Path)));
                    sysPrep.Replace("$ProductKey$", Config.GetValue<string>(ConfigValues.ProductKeyWindow7));
                    break;
                // These cases break with sysPrep still empty, so GetSysPrep returns an empty
                // string for them.
                case VmOsType.WindowsOther:
                case VmOsType.RHEL5x64:
                case VmOsType.RHEL4x64:
                case VmOsType.RHEL3x64:
                    break;
            }

            // An empty builder means no template was chosen or loaded. The placeholder
            // replacements and the getTimeZone call are then skipped, so vm.time_zone stays
            // untouched.
            if (sysPrep.Length > 0)
            {
                // Each Replace changes every occurrence and runs on the text produced so far, so
                // an inserted value that itself contains a later placeholder, such as $TimeZone$,
                // is replaced too. $DomainAdmin$ does not match inside $DomainAdminPassword$,
                // because the next character differs.
                sysPrep.Replace("$JoinDomain$", domain);
                sysPrep.Replace("$DomainAdmin$", Config.GetValue<string>(ConfigValues.AdUserName));
                sysPrep.Replace("$DomainAdminPassword$", Config.GetValue<string>(ConfigValues.AdUserPassword));
                sysPrep.Replace("$ComputerName$", hostName);
                sysPrep.Replace("$AdminPassword$", Config.GetValue<string>(ConfigValues.LocalAdminPassword));

                // Runs only when a template exists, so vm.time_zone is defaulted only in that
                // case.
                string timeZone = getTimeZone(vm);

                sysPrep.Replace("$TimeZone$", timeZone);
                sysPrep.Replace("$OrgName$", Config.GetValue<string>(ConfigValues.OrganizationName));
            }

            return sysPrep.ToString();
        }

        /// <summary>
        /// Example: time_zone Tokyo Standard Time gives 235 on WindowsXP but Tokyo Standard Time on
        /// Windows2008. An XP VM whose ID is missing from the table, or cased differently, gets its
        /// ID back unchanged.
        /// </summary>
        private static string getTimeZone(VM vm)
        {
            // A null or empty time_zone is replaced with the local time zone ID of the machine
            // running this code. The value is stored on vm, so the caller's object keeps it after
            // this returns.
            if (String.IsNullOrEmpty(vm.time_zone))
            {
                vm.time_zone = TimeZoneInfo.Local.Id;
            }
            // The number form needs both conditions, one of the three OS types and a matching key;
            // otherwise the ID string is returned as is.
            return (((vm.StaticData.os == VmOsType.WindowsXP)
                     || (vm.StaticData.os == VmOsType.Windows2003)
                     || (vm.StaticData.os == VmOsType.Windows2003x64)) &&
                    timeZoneIndex.ContainsKey(vm.time_zone))
                       ? timeZoneIndex[vm.time_zone].ToString()
                       : vm.time_zone;
        }

        /// <summary>
        /// Returns the file's text. It logs and returns an empty string when the path names no
        /// existing file or reading throws, so GetSysPrep sees a failed load only as an empty
        /// template.
        /// </summary>
        private static string LoadFile(string fileName)
        {
            string file = "";
            // A file can disappear between this check and the read; the try block turns that case
            // into a logged error instead of an exception.
            if (File.Exists(fileName))
            {
                try
                {
                    file = File.ReadAllText(fileName);
                }
                catch (Exception exc)
                {
                    QLogger.Instance.Error("Failed to read sysprep template: " + fileName, exc);
                }
            }
            else
            {
                QLogger.Instance.Error("Sysprep template: " + fileName + " not found");
            }
            return file;
        }
    }
}
