/*
 * Loads an OVF XML string into a DOM for queries, and offers static helpers for the image-file
 * paths and UTC date strings found in OVF content. IsTemplate works only on an instance whose
 * constructor succeeded. CreateImageFile joins an image group id and an image id as "group/image",
 * and the two Get methods split that form back apart. LocalDateToUtcDateString and
 * UtcDateStringToLocaDate convert between local time and a UTC string shaped like "yyyy/M/dd
 * HH:mm:ss".
 */
using System;
using System.Xml;
using System.Text.RegularExpressions;
using VdcDAL;
using VdcUtils;

namespace VdcCommon.Ovf
{
    public class OvfParser
    {
        protected XmlDocument _document;
        protected XmlNamespaceManager _xmlNS;

        public OvfParser(string ovfstring)
        {
            _document = new XmlDocument();
            // With no resolver, external resources that the OVF references, such as DTDs or
            // external entities, are not fetched while loading.
            _document.XmlResolver = null;
            _document.LoadXml(ovfstring);
            _xmlNS = new XmlNamespaceManager(_document.NameTable);
        }

        /// <summary>
        /// Returns true when the Content/TemplateId text equals the ovf:id of the last
        /// OperatingSystemSection_Type section, because each matching section overwrites osId. The
        /// defaults "1" and "2" differ, so an empty TemplateId with no such section gives false.
        /// </summary>
        public bool IsTemplate()
        {
            // we recover the template id from ovf xml
            string templateId = "1";
            string osId = "2";
            XmlNode tid = _document.SelectSingleNode("//*/Content/TemplateId");
            if (!string.IsNullOrEmpty(tid.InnerText))
            {
                templateId = tid.InnerText;
            }

            XmlNodeList sections = _document.SelectNodes("//*/Content/Section");
            string sectionType;
            foreach (XmlNode section in sections)
            {
                // Attributes are looked up by qualified name as written, so the prefixes in the
                // XML must be exactly "xsi" and "ovf".
                sectionType = section.Attributes["xsi:type"].Value;
                switch (sectionType)
                {
                    case "ovf:OperatingSystemSection_Type":
                        {
                            osId = section.Attributes["ovf:id"].Value;
                            break;
                        }
                }
            }

            // compare both values
            return templateId == osId;
        }

        /// <summary>
        /// Group id g and image id i give "g/i". With no group id, the first part is the text of
        /// Guid.Empty.
        /// </summary>
        public static string CreateImageFile(DiskImage image)
        {
            string imageFilename = string.Empty;
            if (image.image_group_id.HasValue)
            {
                imageFilename += image.image_group_id.Value.ToString();
            }
            else
            {
                imageFilename += Guid.Empty;
            }
            imageFilename += "/" + image.image_guid.ToString();

            return imageFilename;
        }

        /// <summary>
        /// Parses the part before the first slash as a Guid. Null or empty input gives null, and a
        /// first part that is not a Guid makes the Guid constructor throw.
        /// </summary>
        public static Guid? GetImageGrupIdFromImageFile(string imageFile)
        {
            if (!String.IsNullOrEmpty(imageFile))
            {
                Guid nullable_id = new Guid(imageFile.Split('/')[0]);
                return nullable_id;
            }
            return null;
        }

        /// <summary>
        /// Returns the Guid after the first slash only when the string has at least one slash.
        /// Anything after a second slash is ignored.
        /// </summary>
        public static Guid? GetImageIdFromImageFile(string imageFile)
        {
            if (!String.IsNullOrEmpty(imageFile))
            {
                string[] tokens = imageFile.Split('/');
                if (tokens.Length > 1)
                {
                    Guid id = new Guid(imageFile.Split('/')[1]);
                    return id;
                }
            }
            return null;
        }

        /// <summary>
        /// "HH" is a 24-hour clock, so 13:05 UTC is written as "13:05".
        /// </summary>
        public static string LocalDateToUtcDateString(DateTime date)
        {
            // "M" leaves the month unpadded while "dd" pads the day, so month 3, day 5 and hour 14
            // appear as "3", "05" and "14". In a custom format, "/" and ":" are the current
            // culture's separators.
            string str = date.ToUniversalTime().ToString("yyyy/M/dd HH:mm:ss");
            return str;
        }

        /// <summary>
        /// Accepts any single non-digit between the date parts and between the time parts, with one
        /// or more whitespace characters before the time. Culture-specific separators therefore
        /// still parse.
        /// </summary>
        public static string DateTimeRegex = "^(?<year>\\d{4})[^\\d](?<month>\\d{1,2})[^\\d](?<day>\\d{1,2})\\s+(?<hour>\\d{1,2})[^\\d](?<minute>\\d{1,2})[^\\d](?<second>\\d{1,2})$";

        /// <summary>
        /// Returns false and leaves date at DateTime.MinValue for null, empty, non-matching or
        /// out-of-range input. The last two cases are logged.
        /// </summary>
        public static bool UtcDateStringToLocaDate(string str, out DateTime date)
        {
            date = DateTime.MinValue;
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }

            string errorMessage = "OVF DateTime format Error, Expected: yyyy/M/dd hh:mm:ss";
            Match match = Regex.Match(str, DateTimeRegex);
            if (!match.Success)
            {
                QLogger.Instance.Error(errorMessage);
                return false;
            }
            try
            {
                // Values such as month 13 or hour 25 pass the regex but make the DateTime
                // constructor throw, which the catch turns into false.
                date = new DateTime(
                    int.Parse(match.Groups["year"].Value),
                    int.Parse(match.Groups["month"].Value),
                    int.Parse(match.Groups["day"].Value),
                    int.Parse(match.Groups["hour"].Value),
                    int.Parse(match.Groups["minute"].Value),
                    int.Parse(match.Groups["second"].Value));
                // The parsed value has Unspecified kind, and ToLocalTime treats that as UTC, which
                // gives the UTC-to-local conversion.
                date = date.ToLocalTime();
                return true;
            }
            catch
            {
                QLogger.Instance.Error(errorMessage);
                return false;
            }
        }
    }
}
