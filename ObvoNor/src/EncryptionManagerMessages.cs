/*
 * Maps fixed error keys to message text, filling the table once in the static constructor and only
 * reading it afterwards; GetMessage returns the text for a key or a generic fallback.
 */
using System.Collections.Generic;

namespace ObvoNor
{
    public static class EncryptionManagerMessages
    {
        private const string _unknownError = "Unknown Error";
        private static readonly Dictionary<string, string> _messages;

        static EncryptionManagerMessages()
        {
            _messages = new Dictionary<string, string>();
            // The {0} placeholder is meant to be filled by string.Format with a certificate count.
            _messages["CRYPT_MULTIPLE_CERTIFICATES_FOUND"] = "Read signature failed, {0} certificates were found.";
            _messages["CRYPT_FAILED_TO_OPEN_CERTIFICATE_STORE"] = "Read signature failed, failed to open certificate store.";
            _messages["CRYPT_INSTALLER_FAILED_TO_SIGN_NO_CERT"] = "Cannot find certificate";
            _messages["CRYPT_FAILED_TO_ENCRYPT"] = "Failed to encrypt value.";
        }

        public static string GetMessage(string key)
        {
            // An unlisted key falls through to the fallback text; a null key makes ContainsKey
            // throw ArgumentNullException instead.
            if (_messages.ContainsKey(key))
            {
                return _messages[key];
            }

            return _unknownError;
        }
    }
}
