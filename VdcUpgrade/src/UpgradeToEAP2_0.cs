using System;
using System.Collections.Generic;
using VdcUtils;

namespace VdcUpgrade
{
    class UpgradeToEAP2_0 : UpgraderBase
    {
        public override Version upgrateFrom()
        {
            return new Version("1.1.0.0");
        }

        public override Version upgradeTo()
        {
            return new Version("2.0.0.0");
        }

        public override void UpgradeDb()
        {
            AddScript("upgradeToEAP2_0.sql");
        }

        public override void UpgradeConfig()
        {
            //upgrade Mac Pool if in one range only, can be used in previous version
            try
            {
                // The old keys are read through ConfigurationManager.AppSettings while every write
                // goes to mConfiguration, and the conversion only runs when MacPoolRanges is
                // absent from ConfigurationManager.AppSettings.
                String MacPoolRanges = System.Configuration.ConfigurationManager.AppSettings["MacPoolRanges"];
                if (MacPoolRanges == null)
                {
                    string macTemplate = System.Configuration.ConfigurationManager.AppSettings["MacPoolMacTemplate"];
                    // MacPoolStartRange is parsed as hex and MacPoolNumOfItems as decimal, and a
                    // missing or malformed value throws into the catch below. Example: start "10"
                    // (16) and count 32 give endRange 48, so a template "aa-xx" yields "aa-10" and
                    // "aa-30", stored as "aa-10-aa-30".
                    int startRange = int.Parse(System.Configuration.ConfigurationManager.AppSettings["MacPoolStartRange"],
                        System.Globalization.NumberStyles.HexNumber);
                    int numOfItems = int.Parse(System.Configuration.ConfigurationManager.AppSettings["MacPoolNumOfItems"]);
                    int endRange = startRange + numOfItems;

                    //lower case and replace xx with numbers
                    string startAddress = macTemplate.ToLower().Replace("xx", startRange.ToString("x2"));
                    // Every "xx" in the lower-cased template is replaced, and hex digits are
                    // zero padded to two characters.
                    string endAddress = macTemplate.ToLower().Replace("xx", endRange.ToString("x2"));

                    string newValue = String.Format("{0}-{1}", startAddress, endAddress);

                    mConfiguration.AppSettings.Settings.Remove("MacPoolMacTemplate");
                    mConfiguration.AppSettings.Settings.Remove("MacPoolStartRange");
                    mConfiguration.AppSettings.Settings.Remove("MacPoolNumOfItems");
                    mConfiguration.AppSettings.Settings.Add("MacPoolRanges", newValue);
                }
                else
                {
                    // When MacPoolRanges already exists, only an error is logged, and the step
                    // still goes on to add the settings below.
                    QLogger.Instance.ErrorFormat("Failed to upgrade Configuration from {0} to {1},MacPoolRanger already exists in configuration", upgrateFrom().ToString(), upgradeTo().ToString());
                }

                mConfiguration.AppSettings.Settings.Add("Display", "qxl");
                mConfiguration.AppSettings.Settings.Add("TimeZone", "35");
                mConfiguration.AppSettings.Settings.Add("ProductId", "<product-id>");
                mConfiguration.AppSettings.Settings.Add("ProductKey", "<product-key>");
                mConfiguration.AppSettings.Settings.Add("IrsHostedInVds", "true");
                mConfiguration.AppSettings.Settings.Add("HasCluster", "false");
            }
            catch (Exception ex)
            {
                QLogger.Instance.FatalFormat("Failed to upgrade Configuration from {0} to {1}. Error Message : {2}", upgrateFrom().ToString(), upgradeTo().ToString(),ex.Message);
                throw;
            }
        }

    }
}
