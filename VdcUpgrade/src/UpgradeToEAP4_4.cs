/*
 * Upgrade step from 4.3 to 4.4 that queues one SQL script and edits the manager's exe config file
 * in place. UpgradeConfig first reads the certificate fingerprint from the database and uses it to
 * add certificate elements and switch the netTcp binding to transport security. It then rewrites
 * four log4net appender values and last encrypts the config. AddCertificateFingerPrint and
 * SetLog4NetConfigValues each load the file into their own XmlDocument and save it, so their edits
 * reach the disk in that order.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Transactions;
using System.Xml;
using System.IO;
using System.Data.SqlClient;
using VdcUtils;
using ObvoNor;

namespace VdcUpgrade
{
    class UpgradeToEAP4_4 : UpgraderBase 
    {
        public override Version upgradeTo()
        {
            return new Version("4.4.0.0");
        }

        public override Version upgrateFrom()
        {
            return new Version("4.3.0.0"); 
        }

        /// <summary>
        /// Errors from the certificate update and from encryption are logged and the upgrade
        /// continues; without a fingerprint the certificate step is skipped. A missing log4net
        /// node throws.
        /// </summary>
        public override void UpgradeConfig()
        {
            string serviceExeCfg = Path.Combine(BaseDirectoryPath, "RhevManager.exe.config");
            string vdcManagerExePath = Path.Combine(BaseDirectoryPath, "RhevManager.exe");
            // The query runs immediately, before this step's queued script has executed.
            string certFingerPrint = GetCertificateFingerPrint();
            string error;

            //Insert certifiacte finger print and set EncyrptAndSign bindind.
            if (!string.IsNullOrEmpty(certFingerPrint))
            {
                AddCertificateFingerPrint(serviceExeCfg, certFingerPrint, out error);
                // error holds only the value assigned by the last XmlUtils call inside
                // AddCertificateFingerPrint.
                if (error != string.Empty)
                    QLogger.Instance.Error(error);
            }

            //Update log4net section
            SetLog4NetConfigValues(serviceExeCfg);


            // Encrypt  tool config file 
            error = EncryptionUtils.EncryptConfig(vdcManagerExePath);
            // EncryptConfig is given the executable path, not the .config path, and reports
            // failure as a non-empty string.
            if (error != string.Empty)
                QLogger.Instance.ErrorFormat("Failed to encrypt connection string.\n {0}", error);
        }

        public override void UpgradeDb()
        {
            // Only queued; LastUpgradeStep runs it with the other units.
            AddScript(@"upgradeToEAP4_4.sql");
        }

        /// <summary>
        /// Reads the fingerprint with direct SQL from the original catalog. Any failure is logged
        /// and returns an empty string, and then nothing is written into the config.
        /// </summary>
        private static string GetCertificateFingerPrint()
        {
            // Need to read CertificateFingerPrint by cmd cause it hasn't inserted to the register yet.
            string returnValue = string.Empty;
            SqlConnection connection = null;

            try
            {
                // Opened inside the upgrade's TransactionScope, this connection enlists in it by
                // default.
                string connectionString = mConfiguration.ConnectionStrings.ConnectionStrings["VdcDbConnection"].ConnectionString;
                connection = new SqlConnection(connectionString);
                connection.Open();
                SqlCommand cmd = new SqlCommand("select option_value from vdc_options where option_name = 'CertificateFingerPrint'");
                cmd.Connection = connection;
                // When no row matches, ExecuteScalar returns null, which the cast passes through.
                // A DBNull value makes the cast throw, and the catch turns that into an empty
                // result.
                returnValue = (string)cmd.ExecuteScalar();
            }
            catch (Exception exp)
            {
                QLogger.Instance.Error(exp.Message);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                }
            }
            return returnValue;
        }

        private static void AddCertificateFingerPrint(string serviceExeCfg, string fingerPrint, out string error)
        {
            // Paths 0 and 1 locate the certificate elements to check. Paths 2 and 3 select only
            // security and transport nodes whose mode or clientCredentialType attribute is 'None'.
            string[] xPath = new string[] 
            {
                "configuration/system.serviceModel/behaviors/serviceBehaviors/behavior/serviceCredentials",
                "configuration/system.serviceModel/services/service/endpoint[@binding='netTcpBinding']/identity",
                @"configuration/system.serviceModel/bindings/netTcpBinding/binding[@name='netTcpBinding']/security[@mode='None']",
                @"configuration/system.serviceModel/bindings/netTcpBinding/binding[@name='netTcpBinding']/security/transport[@clientCredentialType='None']"
            };
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(serviceExeCfg);
            XmlNode child = null;

            //1. Append service credentials if necessary
            string path = xPath[0] + "/serviceCertificate";
            string value = XmlUtils.GetNodeAttributeValue(doc, path, "findValue", out error);

            // An empty findValue counts as absent. A new serviceCredentials element with a
            // serviceCertificate child is then appended under the behavior named Vdc; if that
            // behavior is missing, nothing is added.
            if (value == string.Empty)//not found
            {
                XmlNode parent = doc.SelectSingleNode("configuration/system.serviceModel/behaviors/serviceBehaviors/behavior[@name='Vdc']");

                if (parent != null)
                {
                    // AppendChild returns the appended node, so parent now refers to the new
                    // serviceCredentials element.
                    parent = parent.AppendChild(doc.CreateElement("serviceCredentials"));
                    child = doc.CreateElement("serviceCertificate");
                    child = SetFingerPrintCommonAttributes(doc, child, fingerPrint);
                    parent.AppendChild(child);
                }
            }

            //2. Insert certificateReference to service endpoint
            path = xPath[1] + "/certificateReference";
            value = XmlUtils.GetNodeAttributeValue(doc, path, "findValue", out error);

            if (value == string.Empty) // not found
            {
                XmlNode parent = doc.SelectSingleNode("configuration/system.serviceModel/services/service/endpoint[@binding='netTcpBinding']");

                if (parent != null)
                {
                    // Same pattern for the netTcpBinding endpoint: a new identity element holds a
                    // certificateReference, which also gets isChainIncluded set to true.
                    parent = parent.AppendChild(doc.CreateElement("identity"));
                    child = doc.CreateElement("certificateReference");
                    child = SetFingerPrintCommonAttributes(doc, child, fingerPrint);
                    child.Attributes.Append(doc.CreateAttribute("isChainIncluded"));
                    child.Attributes["isChainIncluded"].Value = "true";
                    parent.AppendChild(child);
                }
            }

            //3. Set Transport/EncryptAndSign
            XmlUtils.SetNodeAttributeValue(doc, xPath[2], "mode", "Transport", out error);
            XmlUtils.SetNodeAttributeValue(doc, xPath[3], "protectionLevel", "EncryptAndSign", out error);

            //4. save changes
            doc.Save(serviceExeCfg);
        }

        private static XmlNode SetFingerPrintCommonAttributes(XmlDocument doc, XmlNode child, string fingerPrint)
        {
            // tags and values pair by index, so both arrays must keep the same length and order.
            // The result is findValue set to the fingerprint, x509FindType to FindByThumbprint,
            // storeLocation to LocalMachine and storeName to My.
            string[] tags = { "findValue", "x509FindType", "storeLocation", "storeName" };
            string[] values = { fingerPrint, "FindByThumbprint", "LocalMachine", "My" };
            for (int i = 0; i < tags.Length; i++)
            {
                child.Attributes.Append(doc.CreateAttribute(tags[i]));
                child.Attributes[tags[i]].Value = values[i];
            }
            return child;
        }

        /// <summary>
        /// This is an instance method because the header text uses the virtual upgradeTo(), so a
        /// subclass writes its own version.
        /// </summary>
        private void SetLog4NetConfigValues(string serviceExeCfg)
        {
            string[] xPaths = new string[] 
            {
                "configuration/log4net/appender[@name='RollingLogFileAppender']/maxSizeRollBackups",
                "configuration/log4net/appender[@name='RollingLogFileAppender']/maximumFileSize",
                "configuration/log4net/appender[@name='RollingLogFileAppender']/layout/header",
                "configuration/log4net/appender[@name='RollingLogFileAppender']/layout/footer"
            };

            string version = string.Format("PririVia Enterprise Virtualization Manager Log[version {0}]  - &#xA;", upgradeTo());

            // Values line up with xPaths by index: 20 backups, a 10000000 maximum file size, then
            // the version text for the header and footer.
            string[] values = new string[]
            {
                "20",
                "10000000",
                version,
                version
            };

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(serviceExeCfg);
            for (int i = 0; i < xPaths.Length; i++)
            {
                XmlNode node = doc.SelectSingleNode(xPaths[i]);
                // Every path must exist and carry a value attribute. Otherwise SelectSingleNode
                // returns null and this line throws before Save, so this method leaves the file
                // unchanged.
                node.Attributes["value"].Value = values[i];
            }
            doc.Save(serviceExeCfg);
        }
    }
}
