/*
 * Overrides configuration from an XML text fetched next to the app, unless the app was launched
 * from a local file. Each "add" element names a public Configurator property in its key attribute.
 * Its value attribute is converted to int, bool, Version or the certificate enum according to that
 * property's type, and otherwise is kept as text. A failed download or empty text leaves every
 * default untouched.
 */
using System;
using System.Net;
using UI.Common;
using System.IO;
using System.Xml.Linq;
using System.Windows.Interop;
using System.Reflection;

namespace UI.WPFClient
{
    public class WPFConfigurator : Configurator
    {
        public WPFConfigurator()
        {
            // Set before loading, so an external entry for the same property, if present, is
            // applied after it and wins.
            IsAsync = true;
            LoadFromExternalSource();
        }

        private void LoadFromExternalSource()
        {
            string configSource = null;

            // Source is the URI the app was launched from. File launches skip the download
            // entirely.
            if (!BrowserInteropHelper.Source.IsFile)
            {
                try
                {
                    configSource = new WebClient().DownloadString(App.RelativePath + "ExternalConfig.txt");
                }
                catch (Exception)
                {
                }
            }

            if (string.IsNullOrEmpty(configSource))
                return;

            using (TextReader reader = new StringReader(configSource))
            {
                XDocument doc = XDocument.Load(reader);

                foreach (XElement value in doc.Descendants(XName.Get("add")))
                {
                    // The lookup is on the base type by exact, case-sensitive public property
                    // name. Keys that match no property are ignored.
                    var propInfo = typeof(Configurator).GetProperty(value.Attribute(XName.Get("key")).Value);

                    if (propInfo != null)
                    {
                        string val = value.Attribute(XName.Get("value")).Value;
                        object convertedValue;

                        if (propInfo.PropertyType == typeof(int))
                        {
                            convertedValue = Convert.ToInt32(val);
                        }
                        else if (propInfo.PropertyType == typeof(bool))
                        {
                            convertedValue = Convert.ToBoolean(val);
                        }
                        else if (propInfo.PropertyType == typeof(Version)) 
                        {
                            // Commas are accepted as separators, so "1,2,3" becomes version 1.2.3.
                            convertedValue = new Version(val.Replace(',', '.'));
                        }
                        else if (propInfo.PropertyType == typeof(ValidateServerCertificateEnum))
                        {
                            try
                            {
                                // Parsing stays case-sensitive after upper-casing, so only
                                // upper-case member names or numbers match. An unparsable value
                                // skips just this entry and keeps the current setting.
                                convertedValue = Enum.Parse(typeof(ValidateServerCertificateEnum), val.ToUpper());
                            }
                            catch
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // Any other property type receives the raw attribute text.
                            convertedValue = val;
                        }

                        propInfo.SetValue(this, convertedValue, null);
                    }
                }
            }
        }
    }
}
