/*
 * Turns lists of error codes into display text using a code-to-message table loaded from a .resx
 * file. TranslateErrorText first maps each code through TranslateErrorTextSingle. ResolveMessages
 * then removes the entries starting with "$", reads each as a "$name value" variable, and
 * substitutes those values for "#name" placeholders in the remaining messages. Unknown codes are
 * either kept as they are or turned into lowercase words.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.IO;
using System.Text.RegularExpressions;

namespace VdcUtils
{
    public class ErrorTranslator
    {
        /// <summary>
        /// Maps each code to its message, and the first entry for a code wins. The table stays
        /// empty with the parameterless constructor or a missing file, and then every code is
        /// treated as unknown.
        /// </summary>
        private Dictionary<string, string> mMessages = new Dictionary<string, string>();

        public ErrorTranslator()
        {
        }

        public ErrorTranslator(string errorFileName)
        {
            if (!File.Exists(errorFileName))
            {
                QLogger.Instance.Error("File: " + errorFileName + " not exists");
                return;
            }
            LoadMessages(errorFileName);
        }

        /// <summary>
        /// Kept apart from the constructor so that a missing file never loads the resx reader's
        /// assembly (which a PowerShell 7 host does not have).
        /// </summary>
        private void LoadMessages(string errorFileName)
        {
            ResXResourceReader resxFile = new ResXResourceReader(errorFileName);
            foreach (System.Collections.DictionaryEntry entry in resxFile)
            {
                try
                {
                    // A key or value that is not a string fails its cast, lands in the catch below
                    // and is skipped.
                    if (!mMessages.ContainsKey((string)entry.Key))
                        mMessages.Add((string)entry.Key, (string)entry.Value);
                    else
                        QLogger.Instance.ErrorFormat("Code {0} appears more then once in string table.", entry.Key);

                }
                catch
                {
                    QLogger.Instance.ErrorFormat("Cannot convert code {0} to error message", entry.Key);
                }
            }
        }

        /// <summary>
        /// Translation must run before resolution, because a code whose message starts with "$"
        /// only becomes a variable once it has been translated.
        /// </summary>
        public List<string> TranslateErrorText(List<string> errorMsg, bool changeIfNotFound)
        {
            List<string> translatedMessages = TranslateMessages(errorMsg, changeIfNotFound);
            return ResolveMessages(translatedMessages);
        }

        public virtual List<string> TranslateErrorText(List<string> errorMsg)
        {
            return TranslateErrorText(errorMsg, true);
        }

        public List<string> TranslateMessages(List<string> errorMsg, bool changeIfNotFound)
        {
            List<string> translatedMessages = new List<string>();
            // Elements must be non-null, since ContainsKey in TranslateErrorTextSingle throws on a
            // null key. Empty strings translate to empty strings, so the output has one entry per
            // input.
            if (errorMsg != null && errorMsg.Count > 0)
            {
                foreach (string code in errorMsg)
                {
                    translatedMessages.Add(TranslateErrorTextSingle(code, changeIfNotFound));
                }
            }
            return translatedMessages;
        }

        public bool IsDynamicVariable(string strMessage)
        {
            return strMessage.StartsWith("$");
        }

        public string TranslateErrorTextSingle(string errorMsg, bool changeIfNotFound)
        {
            string translatedMessage = string.Empty;
            if (mMessages.ContainsKey(errorMsg))
                translatedMessage = mMessages[errorMsg];
            else if (!String.IsNullOrEmpty(errorMsg))
            {
                // Entries starting with "$" always come back unchanged, and so does any unknown
                // code when changeIfNotFound is false; this keeps variables parseable for
                // ResolveMessages.
                if (IsDynamicVariable(errorMsg) || !changeIfNotFound)
                    translatedMessage = errorMsg;
                else
                {
                    // For example, "DISK_FULL_ERROR" becomes "disk full error".
                    string[] split = errorMsg.ToLower().Split('_');
                    translatedMessage = string.Join(" ", split);
                }
            }
            return translatedMessage;
        }

        public string TranslateErrorTextSingle(string errorMsg)
        {
            return TranslateErrorTextSingle(errorMsg, true);
        }

        public List<string> ResolveMessages(List<string> translatedMessages)
        {
            List<string> messages = new List<string>();
            Dictionary<string, string> variables = new Dictionary<string, string>();

            // All variables are collected in a full first pass, so a variable listed after the
            // message that uses it still resolves. Messages keep their order, and variables are
            // left out of the result.
            foreach (string message in translatedMessages)
            {
                if (message.StartsWith("$"))
                {
                    AddVariable(message, variables);
                }
                else
                {
                    messages.Add(message);
                }
            }

            List<string> resolvedMessages = new List<string>();
            foreach (string message in messages)
            {
                resolvedMessages.Add(resolveMessage(message, variables));
            }

            return resolvedMessages;
        }

        private void AddVariable(string variable, Dictionary<string, string> variables)
        {
            // The key is the text between "$" and the first space, and the value is everything
            // after that space: "$host srv1 a" gives host = "srv1 a". Entries without a space are
            // dropped, and a repeated key keeps its first value.
            int spaceIndex = variable.IndexOf(' ');
            if (spaceIndex != -1 && spaceIndex < variable.Length)
            {
                string key = variable.Substring(1, spaceIndex - 1);
                string value = variable.Substring(spaceIndex + 1);
                if (!variables.ContainsKey(key))
                {
                    variables.Add(key, value);
                }
            }
        }

        /// <summary>
        /// replaces #name placeholders with the values of known variables
        /// </summary>
        private string resolveMessage(string message, Dictionary<string, string> variables)
        {
            string resolvedMessage = message;

            // \w* also matches zero characters, so a bare "#" looks up the empty name. With host =
            // "srv1", "Cannot reach #host" becomes "Cannot reach srv1"; placeholders with no
            // matching variable are left as written.
            Regex reg = new Regex(@"#\w*");
            MatchCollection col = reg.Matches(message);
            string varName;
            foreach (Match m in col)
            {
                varName = m.Value.Substring(1);
                if (variables.ContainsKey(varName))
                {
                    resolvedMessage = resolvedMessage.Replace(m.Value, variables[varName]);
                }
            }
            return resolvedMessage;
        }
    }
}
