/*
 * Reads or writes one attribute on the first node an XPath selects. Instead of throwing, it
 * reports any exception's message through the out error string.
 */
using System;
using System.Xml;

namespace VdcUtils
{
    public class XmlUtils
    {
        public static string GetNodeAttributeValue(XmlDocument doc, string xPath, string attribute, out string error)
        {
            string result = string.Empty;
            error = string.Empty;
            try
            {
                XmlNode node = doc.SelectSingleNode(xPath);
                // No matching node gives an empty result and an empty error. A node that lacks the
                // attribute makes Attributes[attribute] null, and the message of the resulting
                // exception lands in error.
                if (node != null)
                {
                    result = node.Attributes[attribute].Value;
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return result;
        }

        public static void SetNodeAttributeValue(XmlDocument doc, string xPath, string attribute, string value, out string error)
        {
            error = string.Empty;
            try
            {
                XmlNode node = doc.SelectSingleNode(xPath);
                if (node != null)
                {
                    // Changes only the in-memory document; saving it is left to the caller.
                    node.Attributes[attribute].Value = value;
                }
            }
            catch (Exception ex)
            {
                error += ex.Message;
            }
        }
    }
}
