using System;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;

namespace TalmeNo.WebUtils
{
    /// <summary>
    /// handles the generation of all java scripts.
    /// <para>
    /// <b>General Notes:</b><br />
    /// This class should not get any parameters other than the one specified on each method with the exception that
    /// have a hard coded dependans on the HttpContext object.
    /// Methods should be static
    /// </para>
    /// <para>
    /// <b>Naming Convention:</b><BR />
    /// All Methods should return a javascript that should be embedded in the <B>Generated_Script<B/> js.
    /// manual inclusions of java script is no longer supported
    /// All Generated java script should follow the following:
    ///     Pure javascript - should drop the standard "function" keyword.
    ///     java style- The first letter of each word should be capital.
    ///     Method naming - should end with "_GeneratedScript" to clearly mark it as generated js function.
    /// </para>
    /// </summary>
    public static class GenericScriptHandler
    {
        /// <summary>
        /// configures the java script method to copy a text to the clipboard/
        /// </summary>
        /// <returns>a javascript that implements copyToClipboard method that is similar to this one:
        /// function copyToClipBoard(text)
        /// </returns>
        public static string GetCopyToClipboardScript()
        {
            // The message is spliced raw between double quotes in the script, so a double quote or
            // line break in the resource text would end the JavaScript string early.
            var msg = GlobalResourcesHandler.GetGlobalCommon("CANNOT_COPY_TO_CLIPBOARD");
             
            // Builds copyToClipBoard(text), which returns true on success and false after showing
            // the message; if neither the clipboardData branch nor the window.netscape branch
            // applies, it returns undefined without copying.
            var generatedScript = "\r\n" +
                                  "function copyToClipBoard(text)\r\n" +
                                  "{\r\n" +
                                  "\tif (window.clipboardData && clipboardData.setData) \r\n" +
                                  "\t{\r\n" +
                                  "\t\t// the IE-way\r\n" +
                                  "\t\twindow.clipboardData.setData(\"Text\", text);\r\n" +
                                  "\t\treturn true;\r\n" +
                                  "\t} \r\n" +
                                  "\t// Probabely not the best way to detect netscape/mozilla.\r\n" +
                                  "\t// I am unsure from what version this is supported\r\n" +
                                  "    if (window.netscape) \r\n" +
                                  "\t{\r\n" +
                                  "\t   // This is importent but it's not noted anywhere\r\n" +
                                  "\t\ttry\r\n" +
                                  "\t\t{\r\n" +
                                  "\t\t\tnetscape.security.PrivilegeManager.enablePrivilege('UniversalXPConnect');\r\n" +
                                  "\t\t}\r\n" +
                                  "\t\tcatch(e)\r\n" +
                                  "\t\t{\r\n" +
                                  "\t\t\talert(\"" + msg + "\");\r\n" +
                                  "\t\t\treturn false;\r\n" +
                                  "\t\t}\r\n" +
                                  "\t\t// create interface to the clipboard\r\n" +
                                  "\t\tvar clip;\r\n" +
                                  "\t\ttry\r\n" +
                                  "\t\t{\r\n" +
                                  "\t\t\tclip = Components.classes[\"@mozilla.org/widget/clipboard;1\"].createInstance(Components.interfaces.nsIClipboard);\r\n" +
                                  "\t\t}\r\n" +
                                  "\t\tcatch(e)\r\n" +
                                  "\t\t{\r\n" +
                                  "\t\t\talert(\"" + msg + "\");\r\n" +
                                  "\t\t\treturn false;\r\n" +
                                  "\t\t}\r\n" +
                                  "\t\t\r\n" +
                                  "\t\tif (!clip)\r\n" +
                                  "\t\t{\r\n" +
                                  "\t\t\talert(\"" + msg + "\");\r\n" +
                                  "\t\t\treturn false;\r\n" +
                                  "\t\t}\r\n" +
                                  "\r\n" +
                                  "\t\t// create a transferable\r\n" +
                                  "\t\tvar trans; \r\n" +
                                  "\t\ttry\r\n" +
                                  "\t\t{\r\n" +
                                  "\t\t   trans = Components.classes[\"@mozilla.org/widget/transferable;1\"].createInstance(Components.interfaces.nsITransferable);\r\n" +
                                  "\t\t}\r\n" +
                                  "\t\tcatch(e)\r\n" +
                                  "\t\t{\r\n" +
                                  "\t\t\talert(\"" + msg + "\");\r\n" +
                                  "\t\t\treturn false;\r\n" +
                                  "\t\t}\r\n" +
                                  "\t\t\r\n" +
                                  "\t\tif (!trans)\r\n" +
                                  "\t\t{\r\n" +
                                  "\t\t\talert(\"" + msg + "\");\r\n" +
                                  "\t\t\treturn false;\r\n" +
                                  "\t\t}\r\n" +
                                  "\r\n" +
                                  "\t\t// specify the data we wish to handle. Plaintext in this case.\r\n" +
                                  "\t\ttrans.addDataFlavor('text/unicode');\r\n" +
                                  "\r\n" +
                                  "\t\t// To get the data from the transferable we need two new objects\r\n" +
                                  "\t\tvar str = new Object();\r\n" +
                                  "\t\tvar len = new Object();\r\n" +
                                  "\r\n" +
                                  "\t\tvar str = Components.classes[\"@mozilla.org/supports-string;1\"].createInstance(Components.interfaces.nsISupportsString);\r\n" +
                                  "\t\tvar copytext=text;\r\n" +
                                  "\r\n" +
                                  "\t\tstr.data=copytext;\r\n" +
                                  "\r\n" +
                                  "\t\ttrans.setTransferData(\"text/unicode\",str,copytext.length*2);\r\n" +
                                  "\r\n" +
                                  "\t\tvar clipid=Components.interfaces.nsIClipboard;\r\n" +
                                  "\r\n" +
                                  "\t\tif (!clip)\r\n" +
                                  "\t\t{\r\n" +
                                  "\t\t\talert(\"" + msg + "\");\r\n" +
                                  "\t\t\treturn false;\r\n" +
                                  "\t\t}\r\n" +
                                  "\r\n" +
                                  "\t\tclip.setData(trans,null,clipid.kGlobalClipboard);\r\n" +
                                  "\r\n" +
                                  "\t\treturn true;\r\n" +
                                  "\t}\r\n" +
                                  "}\r\n";
            // The script is rebuilt on every call, so the message follows the current resource
            // lookup.
            return generatedScript;
        }

        /// <summary>
        /// Adds an additional back slash before every ' (aposproph) so the string would fit into
        /// a java script.
        /// This is a common practice that is used extenisivly
        /// </summary>
        /// <param name="toReplaceIn"></param>
        /// <returns></returns>
        public static string ReplaceAposWithBackslashApos(string toReplaceIn)
        {
            // Null and empty both come back as an empty string, never null, so callers can
            // concatenate the result directly.
            if (string.IsNullOrEmpty(toReplaceIn))
            {
                return string.Empty;
            }
            // Only apostrophes are escaped; existing backslashes are left alone, so input "a\'b"
            // becomes "a\\'b" and its quote is no longer escaped.
            return toReplaceIn.Replace("'", @"\'");
        }
        public static string AddBackslashToBackslashN(string toReplaceIn)
        {
            if (string.IsNullOrEmpty(toReplaceIn))
            {
                return string.Empty;
            }
            // Turns a real line feed into the two characters backslash and n, so the text fits
            // inside a one-line JavaScript string literal.
            return toReplaceIn.Replace("\n", @"\n");
        }
        public static string AddBackslashToBackslashNR(string toReplaceIn)
        {
            if (string.IsNullOrEmpty(toReplaceIn))
            {
                return string.Empty;
            }
            // Line feeds are replaced before carriage returns; "a\r\nb" becomes "a\r\nb" written
            // as the four escape characters.
            return toReplaceIn.Replace("\n", @"\n").Replace("\r", @"\r");
        }
        public static string AddDoubleBackslashToBackslashNR(string toReplaceIn)
        {
            if (string.IsNullOrEmpty(toReplaceIn))
            {
                return string.Empty;
            }
            // Emits two backslashes before n or r, for text that passes through two levels of
            // string literal, e.g. a script inside another quoted string.
            return toReplaceIn.Replace("\n", @"\\n").Replace("\r", @"\\r");
        }
        /// <summary>
        /// Converts a string to java style by: removing line breaks, escaping aposproph
        /// </summary>
        /// <param name="toConvert"></param>
        /// <returns></returns>
        public static string ConvertToJsStyle_Apos(string toConvert)
        {
            if (string.IsNullOrEmpty(toConvert))
            {
                return string.Empty;
            }
            // Line breaks are escaped before apostrophes; the two steps touch different
            // characters, so the result does not depend on the order.
            return ReplaceAposWithBackslashApos(AddBackslashToBackslashNR(toConvert));
        }
        public static string ConvertToJsStyle_Double_Apos(string toConvert)
        {
            if (string.IsNullOrEmpty(toConvert))
            {
                return string.Empty;
            }
            // Escaping apostrophes twice turns ' into \\' (the first pass adds one backslash, the
            // second adds none since only quotes are matched), matching the doubled line break
            // escapes.
            return ReplaceAposWithBackslashApos(ReplaceAposWithBackslashApos(AddDoubleBackslashToBackslashNR(toConvert)));
        }

        /// <summary>
        /// replaces the \n with <br>
        /// </summary>
        /// <param name="toReplaceIn"></param>
        /// <returns></returns>
        public static string ReplaceBackslashNWithBR(string toReplaceIn)
        {
            if (string.IsNullOrEmpty(toReplaceIn))
            {
                return string.Empty;
            }
            // Escaped two-character forms (backslash r, backslash n) and real control characters
            // are both handled; the combined pairs come first so a CR LF pair yields one <br> and
            // not two.
            return toReplaceIn.Replace(@"\r\n", @"<br>").Replace(@"\r" + "\n", @"<br>").Replace("\r" + @"\n", @"<br>").Replace("\r\n", "<br>").Replace(@"\r", "<br>").Replace(@"\n", @"<br>").Replace("\n", "<br>").Replace("\r", "<br>");
        }

        /// <summary>
        /// replaces the <br> with \n
        /// </summary>
        /// <param name="toReplaceIn"></param>
        /// <returns></returns>
        public static string ReplaceBRWithBackslashN(string toReplaceIn)
        {
            if (string.IsNullOrEmpty(toReplaceIn))
            {
                return string.Empty;
            }
            // Matches only the exact tags <br> and <BR> in any letter case; "<br/>" and "<br />"
            // are left unchanged.
            return Regex.Replace(toReplaceIn, @"\<[bB][rR]\>", "\n");
        }
    }
}
