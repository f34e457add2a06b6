/*
 * Turns progress messages that a host sends during installation into audit log entries for that
 * host. AddMessage accepts text starting with '<' and splits it into lines. It hands each
 * non-empty line to parseMessage as a standalone XML document. A line that fails to parse is
 * logged and skipped without stopping the rest. parseMessage maps the root element's status
 * attribute to an audit type and builds the entry text from its component, message and result
 * attributes.
 */
using System;
using System.Linq;
using System.Text;
using VdcUtils;
using System.Xml;
using VdcDAL.DbBroker.AuditLogHandling;
using VdcDAL.DbBroker;
using VdcDAL;


namespace VdcBLL
{
    internal class InstallerMessages
    {
        int _vdsId;


        internal InstallerMessages(int vdsId)
        {
            _vdsId = vdsId;
        }

        public void AddMessage(String message)
        {
            if (string.IsNullOrEmpty(message))
                return;

            // Text whose first character is not '<' is dropped without any log entry.
            if (message[0].CompareTo('<') == 0)
            {
                String[] lines = message.Split('\n');
                foreach (String line in lines)
                {
                    if (!string.IsNullOrEmpty(line))
                    {
                        try
                        {
                            parseMessage(line);
                        }
                        catch (Exception ex)
                        {
                            QLogger.Instance.ErrorFormat("Installation of Host. Received illegal XML from Host. Message: {0}, Exception: {1}",
                                line, ex.ToString());
                        }

                    }
                }
            }
        }

        private void parseMessage(String message)
        {
            XmlDocument doc = new XmlDocument();
            // Clearing the resolver keeps LoadXml from fetching external DTDs or entities that the
            // line refers to.
            doc.XmlResolver = null;
            doc.LoadXml(message);
            XmlNode node = doc.ChildNodes[0];

            if (node != null)
            {
                StringBuilder logMessageBuilder = new StringBuilder();
                AuditLogType log = AuditLogType.VDS_INSTALL_IN_PROGRESS_WARNING;

                // Missing status or WARN gives the warning type, exactly OK gives the progress
                // type, and any other value, including lowercase ok, gives the error type.
                if (node.Attributes["status"] == null)
                { log = AuditLogType.VDS_INSTALL_IN_PROGRESS_WARNING; }
                else if (node.Attributes["status"].Value == "OK")
                { log = AuditLogType.VDS_INSTALL_IN_PROGRESS; }
                else if (node.Attributes["status"].Value == "WARN")
                { log = AuditLogType.VDS_INSTALL_IN_PROGRESS_WARNING; }
                else
                { log = AuditLogType.VDS_INSTALL_IN_PROGRESS_ERROR; }


                if (node.Attributes["component"] != null && !string.IsNullOrEmpty(node.Attributes["component"].Value))
                { logMessageBuilder.Append("Step: " + node.Attributes["component"].Value); }

                if (node.Attributes["message"] != null && !string.IsNullOrEmpty(node.Attributes["message"].Value))
                {
                    logMessageBuilder.Append("; ");
                    logMessageBuilder.Append("Details: " + node.Attributes["message"].Value);
                    logMessageBuilder.Append(" ");
                }

                if (node.Attributes["result"] != null && !string.IsNullOrEmpty(node.Attributes["result"].Value))
                { logMessageBuilder.Append(" (" + node.Attributes["result"].Value + ")"); }


                //Write Message to log
                AuditLogableBase TempBaseVar = new AuditLogableBase(_vdsId);
                // Example: component Net, message done and result 0 build "Step: Net; Details:
                // done  (0)"; with no result, the trailing space is trimmed to "Step: Net;
                // Details: done".
                TempBaseVar.AddCustomValue("Message", logMessageBuilder.ToString().TrimEnd(' '));
                AuditLogDirector.log(TempBaseVar, log);
            }
        }
    }
}
