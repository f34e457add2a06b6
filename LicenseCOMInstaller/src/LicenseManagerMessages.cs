/*
 * Maps message IDs to message texts for licence loading, verification, signing, timer and
 * installer events. The static constructor fills one shared dictionary once, before the class is
 * first used, and GetMessage only reads from it. Many texts are templates with {0} or {1}
 * placeholders that a caller fills in. IDs that are not registered resolve to a fixed fallback
 * text instead of throwing.
 */
using System;
using System.Collections.Generic;

namespace LicenseCOMInstaller
{
    /// <summary>
    /// This is the message manager for the license manager.
    /// </summary>
    public static class LicenseManagerMessages
    {
        /// <summary>
        /// Unknown Error
        /// </summary>
        private const string _unknownError = "Unknown Error";

        /// <summary>
        /// Holds a mapping between messages ID and message texts.
        /// </summary>
        private static readonly Dictionary<string, string> _messages;

        
        /// <summary>
        /// Default contructor, populates the message mapping with the messages data.
        /// </summary>
        static LicenseManagerMessages()
        {

            //External errors and warnings:

            _messages = new Dictionary<string, string>();

            // Entries are assigned through the indexer rather than Add, so a repeated key would
            // silently replace the earlier text instead of throwing. Keys use the default ordinal,
            // case-sensitive comparison.
            _messages["LIC_FAILED_TO_OPEN_LICENSE_FILE"]= "Failed to open license file.";

            _messages["LIC_DIRECTORY_NOT_FOUND"]= "Can not find license directory {0}."; //{0} path

            _messages["LIC_FILE_NOT_FOUND"]= "Can not find license file {0}."; //{0} path

            _messages["LIC_CERT_FILE_NOT_FOUND"]= "Can not find certificate file {0}."; //{0} path

            _messages["LIC_CORRUPTED_FILE_FOUND"]= "License is corrupted, please contact Fabrikam support.";

            // With two certificates, for example, the formatted text reads "Read signature failed,
            // 2 certificates were found."
            _messages["LIC_MULTIPLE_CERTIFICATES_FOUND"]= "Read signature failed, {0} certificates were found."; //{0} number of certificates

            _messages["LIC_FAILED_TO_OPEN_CERTIFICATE_STORE"]= "Read signature failed, failed to open certificate store.";

            _messages["LIC_FAILED_TO_VERIFY_SIGNATURE"]= "License verification failed: {0} Signature was found in the document."; //{0} details

            _messages["LIC_INVALID_SIGNATURE_FORMAT"]= "License verification failed, Signature has an invalid format.";

            _messages["LIC_FAILED_TO_VERIFY_FILE"]= "License file is invalid, file verification failed. No license installed";

            //LM signer:

            _messages["LIC_SIGN_ARGUMENT_NULL_EXCEPTION"]= "Failed to sign XML, catched a <ArgumentNullException> ";

            _messages["LIC_SIGN_ARGUMENT_EXCEPTION"]= "Failed to sign XML, catched a <ArgumentException> ";
 
            _messages["LIC_SIGN_INVALID_OPERATION_EXCEPTION"]= "Failed to sign XML, catched a <InvalidOperationException> ";

            // Like the three signing messages above it, this one has no placeholder and only names
            // the caught exception type, so any detail has to be appended by the caller.
            _messages["LIC_SIGN_CRYPTOGRAPHIC_EXCEPTION"]= "Failed to sign XML, catched a <CryptographicException> ";

            //internal errors:

            _messages["LIC_FILE_LOAD_EXCEPTION"]= "Failed to load license file {0}";

            _messages["LIC_XML_EMPTY_PROPERTY"]= "Mandatory property : {0} is empty in license file";

            // This template needs two arguments. Formatting it with string.Format and only one
            // argument throws FormatException.
            _messages["LIC_XML_PROPERTY_PARSE_ERROR"]= "Failed to parse Mandatory property : {0} to {1}";

            _messages["LIC_XML_LOAD_EXCEPTION"]= "Failed to load XMLlicense file";

            // The embedded newline splits the formatted text over two lines, with the two times on
            // the second line.
            _messages["LIC_SYSTEM_CLOCK_ALTERED"]= "The system clock has been altered.\nLast run: {0} , Current time: {1}";

            //timer task

            _messages["LIC_TIMER_TASK_FAILURE"]= "Failed to run timer update task ";

            _messages["LIC_TIMER_ARGUMENT_NULL_EXCEPTION"]= "Failed to run timer <ArgumentNullException> ";

            _messages["LIC_TIMER_ARGUMENT_OUT_OF_RANGE_EXCEPTION"]= "Failed to run timer <ArgumentOutOfRangeException> ";

            _messages["LIC_REFLECTION_TYPE_LOAD_EXCEPTION"] = "Failed to load type {0} using reflection <ReflectionTypeLoadException> ";
            
            _messages["LIC_DB_TIME_VERIFICATION"]= "Verfying DB time limit at {0}";

            _messages["LIC_TIMER_TASK_STARTED"]= "Timer update task started at {0}, details : {1}";


            // runtime mesages:

            _messages["LIC_CHECK_OUT_LICENSE_EXPIRED"]= "Can not check out resource {0}, license is expired ";

            // The placeholder comes first, so the formatted text begins with the value of {0}, for
            // example "Disk resource is in maximium usage: 5".
            _messages["LIC_CHECK_OUT_MAX_AVAILABLE_EXCEEDED"]= "{0} resource is in maximium usage: {1}";

            _messages["LIC_NO_LICENSE_STATE"]= "Application was set to no-license state";

            _messages["LIC_TRYING_TO_LOAD_FILE"]= "Trying to merge license file : {0}";

            _messages["LIC_IN_EVALUATION"]= "Product is in evaluation until {0}";

            _messages["LIC_IN_SUPPORT"]= "Product is in support until {0}";

            // This text has no placeholder, so the 24-hour figure is fixed in the string.
            _messages["LIC_IN_GRACE_TIME"]= "Product is about to expire within 24 hours";

            _messages["LIC_EVALUATION_EXPIRED"]= "Product evaluation period expired at {0}";

            _messages["LIC_END_OF_SUPPORT"]= "Product support period expired at {0}";

            _messages["LIC_FILE_VERIFY_INVALID_CUSTOMER"]= "Invalid customer {0} found in license file";

            _messages["LIC_FILE_VERIFY_INVALID_LICENSE"]= "Invalid license id {0} found in license file";

            _messages["LIC_FILE_VERIFY_DUPLICATE_FILE"]= "Attempt to load duplicate license file with ID : {0}";

            _messages["LIC_FILE_VERIFY_INVALID_VDC_VERSION"]= "License version mismatch : {0}";

            _messages["LIC_UNSUPPORTED_VERSION"]= "License is not supported for version : {0}";

            _messages["LIC_FILE_VERIFY_INVALID_MAC_ADDRESS"]= "Attempt to run service from illegal MAC address : {0}";

            // This template takes two arguments, the release date and then the end-of-support
            // date, in that order.
            _messages["LIC_FILE_VERIFY_VERSION"]= "Attempt to run service with version realeased at {0} while end of support date is {1}.";

            _messages["LIC_FILE_VERIFY_FAILURE"]= "License file is invalid, file validation failed. No license installed";

            // installer messages:

            _messages["LIC_INSTALLER_FAILED_TO_SIGN_FILE"]= "Failed to sign file : {0}";

            _messages["LIC_INSTALLER_FAILED_TO_SIGN_NO_CERT"]= "Can not find certification in : {0}";

            _messages["LIC_INSTALLER_FAILED_TO_SIGN_XML"]= "Failed to sign file, Corrupted XML was found in file : {0}";

            _messages["LIC_INSTALLER_FAILED_TO_SIGN_GENERAL"]= "Failed to sign file (general error) : {0}";
     

        }


        /// <summary>
        /// Returns the message by id
        /// </summary>
        /// <param name="key">Message id</param>
        /// <returns>Message text string</returns>
        public static string GetMessage(string key)
        {
            // Dictionary.ContainsKey throws ArgumentNullException for a null key, so a null ID
            // never reaches the fallback below.
            if (_messages.ContainsKey(key))
            {
                // Returns the stored template as it is, with placeholders such as {0} still
                // present.
                return _messages[key];
            }
            // Any ID not registered in the constructor, such as a misspelled key or one with
            // different casing, returns this same text. The return value alone therefore cannot
            // tell a missing ID apart from a real unknown error.
            return _unknownError;
        }


    }
}
