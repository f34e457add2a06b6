/*
 * Turns audit events into stored log entries. A static constructor fills two lookup tables once:
 * message templates read from a resource file beside the application, and a severity for each
 * event type listed in code. log takes an AuditLogableBase and a type, fills that type's template
 * through resolveMessage, which draws on getAvalableValues for the object's property and custom
 * values, then picks the severity, builds an AuditLog and passes it to DbFacade for storage. A
 * type with no template is handed back to the object's own DefaultLog instead. Both tables are
 * written only while the class initializes, and every later call only reads them.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Reflection;
using VdcUtils;
using System.Text.RegularExpressions;
using System.Data;

namespace VdcDAL.DbBroker.AuditLogHandling
{
    /// <summary>
    /// Static, so the two tables and all helpers are shared by the whole process. There is no
    /// instance state, and callers use the methods directly on the type.
    /// </summary>
    public static class AuditLogDirector
    {
        /// <summary>
        /// Template text for each event type, keyed by the parsed enum value rather than the
        /// resource key string. It is filled only by initMessages during static construction. A
        /// type missing here sends log to DefaultLog and makes GetMessage return an empty string.
        /// </summary>
        private static Dictionary<AuditLogType, string> mMessages;
        /// <summary>
        /// Severity for each event type, filled only by initSeverities from the list written in
        /// code. log reads it with TryGetValue, so a missing type is not an error and is stored as
        /// Normal when it is logged.
        /// </summary>
        private static Dictionary<AuditLogType, AuditLogSeverity> mSeverities;

        /// <summary>
        /// All lookups later depend on both tables being filled here. An exception in this
        /// constructor, such as a missing or unreadable resource file, leaves the whole class
        /// unusable: every later call throws TypeInitializationException.
        /// </summary>
        static AuditLogDirector()
        {
            // Both dictionaries are created before either init method runs, because initMessages
            // and initSeverities call Add and ContainsKey on them and would throw on a null field.
            mMessages = new Dictionary<AuditLogType, string>();
            mSeverities = new Dictionary<AuditLogType, AuditLogSeverity>();
            // Each init method fills only its own table, so neither depends on the other's data.
            // What does follow from this order is that an exception escaping initMessages ends the
            // constructor before initSeverities runs.
            initMessages();
            initSeverities();
        }

        /// <summary>
        /// Reads AuditLogMessages.resx from the application base directory. Each key must be the
        /// exact name of an AuditLogType member, and the value is the message template for that
        /// type.
        /// </summary>
        private static void initMessages()
        {
            // The path is built from the application base directory, not the process working
            // directory, so the file is looked for next to the application's binaries however the
            // process was started. Any exception from opening or enumerating this reader is raised
            // outside the per-entry try below and so escapes to the static constructor.
            ResXResourceReader resx = new ResXResourceReader(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AuditLogMessages.resx"));
            // These three are declared once and reused on every pass. When Parse throws, a still
            // holds the previous entry's value, but the catch reads only entry.Key, so that stale
            // value is never used.
            AuditLogType a;
            string sFirstVal;
            string sSecondVal;
            // Each item the reader yields is a DictionaryEntry whose Key is the resource name and
            // whose Value is the resource object, which for a plain string resource is that
            // string.
            foreach (System.Collections.DictionaryEntry entry in resx)
            {
                // The try sits inside the loop so that one bad entry is logged and skipped while
                // the rest of the file still loads. Enum.Parse also accepts a key made only of
                // digits and returns that numeric value whether or not a member has it, so such an
                // entry is stored under that value rather than rejected.
                try
                {
                    // Enum.Parse is case sensitive here. A key that matches no member, or a value
                    // that is not a string, throws and is logged in the catch below, and the entry
                    // is skipped.
                    a = (AuditLogType)Enum.Parse(typeof(AuditLogType), (string)entry.Key);
                    // If a type appears twice, the first value read is kept and the later one is
                    // only logged.
                    if (!mMessages.ContainsKey(a))
                    {
                        // The template is stored exactly as read, with no trimming or checks, so a
                        // placeholder that matches no available value still loads and only shows
                        // up when resolveMessage writes it back as plain text.
                        mMessages.Add(a, (string)entry.Value);
                    }
                    else
                    {
                        // Trace for a type read twice, first with the value A and then with B:
                        // sFirstVal becomes " First value : A", sSecondVal becomes "Second value :
                        // B", and both are appended in that order after the error text.
                        sFirstVal = string.Format(" First value : {0}", mMessages[a]);
                        sSecondVal = string.Format("Second value : {0}", entry.Value);
                        // The duplicate is only logged and loading goes on. Since mMessages keeps
                        // the first value, moving entries around in the resource file changes
                        // which template wins.
                        QLogger.Instance.ErrorFormat("Type {0} appears more then once in string table.{1}{2}", a, sFirstVal, sSecondVal);
                    }
                }
                catch
                {
                    // This catch takes every exception type raised in the try and logs only the
                    // key, so the entry's value does not appear in the message.
                    QLogger.Instance.ErrorFormat("Cannon convert string {0} to AuditLogType",entry.Key);
                }
            }
            // Only reports the gaps. A type with no template still works through the default-log
            // path in log.
            checkMessages();
        }

        /// <summary>
        /// Walks every declared AuditLogType and logs, at Debug level, each one that has no
        /// template. It changes nothing. Because it runs after all entries are read, a type whose
        /// resource key failed to parse is reported here as well.
        /// </summary>
        private static void checkMessages()
        {
            // Enum.GetValues yields the declared members, so an entry stored under a numeric key
            // that matches no member is neither reported nor checked by this loop.
            foreach (AuditLogType type in Enum.GetValues(typeof(AuditLogType)))
            {
                if (!mMessages.ContainsKey(type))
                {
                    // Debug level, lower than the Warn used for missing severities, so template
                    // gaps appear only when debug output is enabled.
                    QLogger.Instance.DebugFormat("AuditLogType: {0} not exist in string table", type.ToString());
                }
            }
        }

        /// <summary>
        /// Reports types left out of initSeverities. log treats those as Normal, so a missing entry
        /// is not an error.
        /// </summary>
        private static void checkSeverities()
        {
            // Same walk as checkMessages but over mSeverities. Any member added to the enum
            // without a matching Add line in initSeverities is reported here once per process
            // start.
            foreach (AuditLogType type in Enum.GetValues(typeof(AuditLogType)))
            {
                if (!mSeverities.ContainsKey(type))
                {
                    // Reported at Warn once at startup, while log adds its own Info line each time
                    // such a type is written, so the same gap shows up in both places.
                    QLogger.Instance.WarnFormat("AuditLogType: {0} not have severity. Assumed Normal", type.ToString());
                }
            }
        }

        /// <summary>
        /// Returns the raw template with its placeholders still in place, or an empty string when
        /// the type has no template.
        /// </summary>
        public static string GetMessage(AuditLogType logType)
        {
            // Starts as an empty string so a missing key returns "" rather than null. A caller
            // cannot tell a missing template from one that is itself empty.
            string result = string.Empty;
            // ContainsKey followed by the indexer makes two lookups. Both read a table that is not
            // written after static construction, so the pair sees the same contents.
            if (mMessages.ContainsKey(logType))
            {
                result = mMessages[logType];
            }
            return result;
        }

        /// <summary>
        /// auditLogable must not be null here, because its own type is read before the call.
        /// </summary>
        public static void log(AuditLogableBase auditLogable)
        {
            // The object's own type is used here. The two- and three-argument overloads let a
            // caller log a different type while still drawing values from the same object.
            AuditLogType type = auditLogable.AuditLogTypeValue;
            log(auditLogable, type);
        }

        public static void log(AuditLogableBase auditLogable, AuditLogType logType)
        {
            // Passing an empty loggerString means the three-argument overload writes no file-log
            // line after the database insert.
            log(auditLogable, logType, string.Empty);
        }

        /// <summary>
        /// Writes one entry when auditLogable is null or Legal is true. Otherwise nothing is
        /// written. A null auditLogable yields an entry with no user, VM, host or template data.
        /// loggerString, when not empty, is a format string whose {0} receives the resolved
        /// message, written to the file log after the database insert.
        /// </summary>
        public static void log(AuditLogableBase auditLogable, AuditLogType logType, string loggerString)
        {
            // This is the only gate before any writing. For a non-null object whose Legal is false
            // the method ends with no database row, no file-log line and no DefaultLog call.
            if ((auditLogable == null) || (auditLogable.Legal == true))
            {
                string message;
                // The template lookup chooses the path. With a template, a database row is
                // written. Without one, a non-null object goes to DefaultLog, and a null
                // auditLogable leads to nothing at all: no row and no log line.
                if (mMessages.TryGetValue(logType, out message))
                {
                    // Placeholders are filled before the severity lookup and before the AuditLog
                    // is built, so the stored text and the loggerString line carry the same
                    // resolved message. An exception from a property getter during resolution ends
                    // the call here, before anything is written.
                    string resolvedMessage = resolveMessage(message, auditLogable);
                    AuditLogSeverity severity;
                    // A type with no severity is stored as Normal and noted at Info level.
                    if (!mSeverities.TryGetValue(logType, out severity))
                    {
                        severity = AuditLogSeverity.Normal;
                        QLogger.Instance.InfoFormat("No severity for {0} type", logType);
                    }
                    AuditLog log;
                    if (auditLogable != null)
                    {
                        // The object's identifying values go into the constructor, and the four
                        // storage fields are set just after it by the object initializer. They are
                        // assigned only in this branch, so an entry logged without an object is
                        // not given them here.
                        log = new AuditLog(logType, severity, resolvedMessage, auditLogable.UserId, auditLogable.UserName,
                                                        auditLogable.VmIdRef, auditLogable.VmName, auditLogable.VdsIdRef, auditLogable.VdsName,
                                                        auditLogable.VmTemplateIdRef, auditLogable.VmTemplateName)
                        {
                           storage_domain_id = auditLogable.StorageDomainId,
                           storage_domain_name = auditLogable.StorageDomainName,
                           storage_pool_id = auditLogable.StoragePoolId,
                           storage_pool_name = auditLogable.StoragePoolName
                        };
                    }
                    else
                    {
                        // The casts pick the constructor overload, since a bare null could match
                        // more than one signature.
                        log = new AuditLog(logType, severity, resolvedMessage, (Guid?)null, (string)null, (Guid?)null, (string)null, (int?)null, (string)null, (Guid?)null, (string)null);
                    }
                    // The database insert comes before the file log, so an exception from
                    // AddAuditLog also skips the loggerString line.
                    DbFacade.Instance.AddAuditLog(log);
                    // A null loggerString is not equal to string.Empty, so it passes this test and
                    // is handed to InfoFormat; only the exact empty string skips the line.
                    if (loggerString != string.Empty)
                    {
                        // Example: loggerString "Done: {0}" with the resolved message "VM vm1
                        // started" writes "Done: VM vm1 started" at Info level. The line is
                        // written only when a template existed, because this block sits inside the
                        // TryGetValue branch.
                        QLogger.Instance.InfoFormat(loggerString, resolvedMessage);
                    }
                }
                else if (auditLogable != null)
                {
                    // The message reports the object's own AuditLogTypeValue, which can differ
                    // from logType when the three-argument overload is used.
                    QLogger.Instance.DebugFormat("No string for {0} type. Use default Log", auditLogable.AuditLogTypeValue);
                    // Control goes back to the object itself. This class writes no database row on
                    // this path, and neither the severity table nor loggerString is used.
                    defaultLog(auditLogable);
                }
            }
        }

        /// <summary>
        /// Fills a template from the event's values. Each placeholder is a '#' followed by word
        /// characters, and its name is looked up in lower case, so "#VmName" and "#vmname" both
        /// read the "vmname" key. A name with no value is written back without its '#': "#foo"
        /// becomes "foo". With a null logable the template is returned unchanged, placeholders
        /// included.
        /// </summary>
        private static string resolveMessage(string message, AuditLogableBase logable)
        {
            // result starts as the template, so a null logable, or a template with no '#', comes
            // back unchanged.
            string result = message;
            if (logable != null)
            {
                // The value map is built once per call, before any match is handled, so every
                // public getter on the object runs even when the template has no placeholders at
                // all.
                Dictionary<string, string> avalableValues = getAvalableValues(logable);
                // Matches '#' followed by zero or more word characters: letters, digits and
                // underscore. Punctuation ends a name, so in "#VmName." the match is "#VmName" and
                // the period stays in place. A new Regex is built on every call.
                Regex r = new Regex(@"#\w*");
                // Matches are taken once from the original template, before any replacement, so
                // text put in by a substitution never produces further matches.
                var matches = r.Matches(message);
                string value = string.Empty;
                // Trace: the template "#VmName was started by #UserName", with map entries vmname
                // = "vm1" and username = "admin", yields the matches "#VmName" and "#UserName" and
                // ends as "vm1 was started by admin".
                foreach (Match m in matches)
                {
                    // m.Value includes the leading '#', which Substring(1) strips in the next
                    // call, so "#VmName" is looked up under "VmName" and then lower-cased.
                    value = m.Value;
                    // String.Replace swaps every occurrence at once, so a placeholder that appears
                    // twice is filled on its first match and later matches find nothing left to
                    // replace. A null value from the map removes the placeholder text.
                    result = result.Replace(value, getReplacementValue(value.Substring(1), avalableValues));
                }
            }
            return result;
        }

        /// <summary>
        /// Lower-cases the name with the current culture before the lookup, the same way
        /// getAvalableValues lower-cases property names, so the two agree. Keys copied from
        /// CustomValues are not lower-cased there, so a custom key containing an upper-case letter
        /// can never be found by this lookup.
        /// </summary>
        private static string getReplacementValue(string value, Dictionary<string, string> map)
        {
            string result;
            // TryGetValue returns true for a key stored with a null value, so a name that is
            // present but null returns null, which removes the placeholder, while a missing name
            // falls to the branch below.
            if (!map.TryGetValue(value.ToLower(), out result))
            {
                // For a missing name the bare name is returned without its '#', in the template's
                // own casing, since only the lookup key was lower-cased: "#MyField" becomes
                // "MyField".
                result = value;
            }
            return result;
        }

        /// <summary>
        /// Builds the name-to-text map used by resolveMessage. Keys are lower case. A null property
        /// value is stored as null, not as an empty string. CustomValues are copied first, so a
        /// custom value wins over a property with the same lower-case name, and the clash is logged
        /// instead of thrown.
        /// </summary>
        private static Dictionary<string, string> getAvalableValues(AuditLogableBase logable)
        {
            // Building a new dictionary keeps the entries added below out of logable.CustomValues
            // itself. A null CustomValues makes this constructor throw, and the log call fails
            // with it.
            Dictionary<string, string> retListValues = new Dictionary<string, string>(logable.CustomValues);
            // Only the public properties declared on AuditLogableBase are read here, whatever the
            // runtime type is. Properties of a derived class reach the map only through
            // CustomLogFieldAttribute below.
            Type t = typeof(AuditLogableBase);
            // GetProperties with no arguments returns the public instance and static properties,
            // including those that AuditLogableBase inherits from its own base types.
            PropertyInfo[] prs = t.GetProperties();
            foreach (PropertyInfo pr in prs)
            {
                // Each getter runs on every log call, so an exception in any public property
                // getter of AuditLogableBase stops the entry from being written.
                object val = pr.GetValue(logable, null);
                // ToString gives each value's default text; a Guid, for example, appears in its
                // standard hyphenated form. A nullable with no value boxes to null, so it is
                // stored as null and its placeholder is removed from the message.
                string szOut = val != null ? val.ToString() : null;
                // Example: when CustomValues already holds the key "vmname", the VmName property
                // finds that key taken, is skipped and logged, and "#VmName" resolves to the
                // custom value.
                if (!retListValues.ContainsKey(pr.Name.ToLower()))
                {
                    retListValues.Add(pr.Name.ToLower(), szOut);
                }
                else
                {
                    // The log names the object's own AuditLogTypeValue, not the type passed to
                    // log, together with the lower-cased key that clashed.
                    QLogger.Instance.ErrorFormat("Try to add duplicate values with same name. Type: {0}. Value: {1}", logable.AuditLogTypeValue, pr.Name.ToLower());
                }
            }

            // The runtime type, so attributes and properties of a derived class are visible from
            // here even though the loop above saw only AuditLogableBase.
            Type tLog = logable.GetType();
            // Attributes are read from the runtime type, and inherited ones are included. A
            // FieldName that names no public property is skipped.
            object[] attrLst = tLog.GetCustomAttributes(typeof(CustomLogFieldAttribute), true);
            if (attrLst.Length > 0)
            {
                // Each attribute adds at most one entry: the property it names, or nothing when no
                // such property exists.
                foreach (CustomLogFieldAttribute attr in attrLst)
                {
                    // GetProperty with only a name matches a public property by exact,
                    // case-sensitive name, so a FieldName of "vmName" does not find "VmName". The
                    // key stored below is the property's own name lower-cased, not FieldName.
                    PropertyInfo pr = tLog.GetProperty(attr.FieldName);
                    if (pr != null)
                    {
                        // The value is read through the property found on the runtime type, which
                        // may be declared in the derived class rather than on AuditLogableBase.
                        object val = pr.GetValue(logable, null);
                        string szOut = val != null ? val.ToString() : null;
                        // Dictionary.Add throws on a duplicate key. A custom field must not share
                        // its lower-case name with a CustomValues key, a base property or another
                        // custom field, or the log call fails.
                        retListValues.Add(pr.Name.ToLower(), szOut);
                    }
                }
            }
            // Keys are lower-cased names and values are strings or null. resolveMessage uses this
            // map for a single call and then drops it.
            return retListValues;
        }

        /// <summary>
        /// Calls the object's own DefaultLog. auditLogable is non-null here because log reaches
        /// this only from a branch that checks for null first.
        /// </summary>
        private static void defaultLog(AuditLogableBase auditLogable)
        {
            auditLogable.DefaultLog();
        }

        /// <summary>
        /// One severity for each event type, with Normal used for any type not listed.
        /// Dictionary.Add throws on a repeated key, so adding a type twice makes the static
        /// constructor fail.
        /// </summary>
        private static void initSeverities()
        {
            // The entries are loosely grouped by subject, but a Dictionary keeps no order, so an
            // entry may go anywhere in this method. The severities used are Normal, Warning, Error
            // and Alert. Most start and success events are Normal, and their failure counterparts
            // are Error.
            mSeverities.Add(AuditLogType.USER_RUN_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_RUN_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_RUN_VM_AS_STATELESS_FINISHED_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_PAUSE_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_PAUSE_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_SUSPEND_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_SUSPEND_VM_FINISH_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_SUSPEND_VM_FINISH_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_FAILED_SUSPEND_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_INITIATED_RUN_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_RUN_VM_ON_NON_DEFAULT_VDS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_INITIATED_RUN_VM_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_RUN_VM_ON_NON_DEFAULT_VDS_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_STOP_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_STOP_SUSPENDED_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_STOP_SUSPENDED_VM_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_SUSPEND_VM_OK, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_STOP_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ADD_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_VM_STARTED, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_VM_FINISHED_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_VM_FINISHED_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_FAILED_ADD_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_UPDATE_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_REMOVE_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_CHANGE_DISK_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_EJECT_VM_DISK, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_EJECT_VM_FLOPPY, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_CHANGE_DISK_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_RESUME_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_RESUME_VM, AuditLogSeverity.Error);
            // Migration starts and requests are Normal, while a user's failed migration is a
            // Warning rather than an Error, as is VM_MIGRATION_TRYING_RERUN further down.
            mSeverities.Add(AuditLogType.VM_MIGRATION_START, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_MIGRATE_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_MIGRATE_VM_TO_SERVER, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_MIGRATE_VM, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.USER_EXPORT_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_EXPORT_VM_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_EXPORT_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_EXPORT_TEMPLATE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VM_IMPORT, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VM_IMPORT_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.TEMPLATE_IMPORT, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.TEMPLATE_IMPORT_FAILED, AuditLogSeverity.Error);
            // VM_NOT_RESPONDING is a Warning, not an Error.
            mSeverities.Add(AuditLogType.VM_NOT_RESPONDING, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.USER_INITIATED_SHUTDOWN_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_SHUTDOWN_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_STOPPED_VM_INSTEAD_OF_SHUTDOWN, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_STOPPING_VM_INSTEAD_OF_SHUTDOWN, AuditLogSeverity.Error);
            // The VDS_ capability checks split by level: running in no-KVM mode and an unsupported
            // version are Errors, while the CPU mismatch, retrieval and flag problems are
            // Warnings.
            mSeverities.Add(AuditLogType.VDS_RUN_IN_NO_KVM_MODE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_VERSION_NOT_SUPPORTED_FOR_CLUSTER, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VM_MIGRATION_TRYING_RERUN, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_CPU_LOWER_THAN_CLUSTER, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_CPU_RETRIEVE_FAILED, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_CPU_FLAGS_MISSING, AuditLogSeverity.Warning);
            // VDS_SET_NONOPERATIONAL itself is Normal, its network and domain variants are
            // Warnings, and both failed variants are Errors.
            mSeverities.Add(AuditLogType.VDS_SET_NONOPERATIONAL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_SET_NONOPERATIONAL_NETWORK, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_SET_NONOPERATIONAL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_SET_NONOPERATIONAL_DOMAIN, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_SET_NONOPERATIONAL_DOMAIN_FAILED, AuditLogSeverity.Error);
            // The add-disk, move and copy groups each use the same four-entry pattern: the started
            // event and finished-success are Normal, finished-failure and the failed event are
            // Error.
            mSeverities.Add(AuditLogType.USER_ADD_DISK_TO_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_DISK_TO_VM_FINISHED_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_DISK_TO_VM_FINISHED_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_FAILED_ADD_DISK_TO_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_DISK_FROM_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_REMOVE_DISK_FROM_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_MOVED_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_MOVED_VM_FINISHED_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_MOVED_VM_FINISHED_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_FAILED_MOVE_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_MOVED_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_MOVED_TEMPLATE_FINISHED_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_MOVED_TEMPLATE_FINISHED_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_FAILED_MOVE_TEMPLATE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_COPIED_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_COPIED_TEMPLATE_FINISHED_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_COPIED_TEMPLATE_FINISHED_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_FAILED_COPY_TEMPLATE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_VM_DISK, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_UPDATE_VM_DISK, AuditLogSeverity.Error);
            // Both pause reasons are Errors.
            mSeverities.Add(AuditLogType.VM_PAUSED_ENOSPC, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VM_PAUSED_ERROR, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ADD_VDS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_ADD_VDS, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_RECOVER, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_RECOVER_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_RECOVER_FAILED_VMS_UNKNOWN, AuditLogSeverity.Error);
            // VDS_MAINTENANCE is a Warning, while VDS_MAINTENANCE_STARTED here and
            // USER_VDS_MAINTENANCE near the end are Normal. Each type is set on its own, so a
            // shared name prefix does not tie severities together.
            mSeverities.Add(AuditLogType.VDS_MAINTENANCE, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_MAINTENANCE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_VDS_MAINTENANCE_MIGRATION_FAILED, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_MAINTENANCE_STARTED, AuditLogSeverity.Normal);
            // This retry variant of a failed suspend is an Error, the same as the final failure
            // above.
            mSeverities.Add(AuditLogType.USER_SUSPEND_VM_FINISH_FAILURE_WILL_TRY_AGAIN, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.SYSTEM_VDS_RESTART, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.SYSTEM_FAILED_VDS_RESTART, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_ACTIVATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_ACTIVATE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_VDS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_UPDATE_VDS, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_VDS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_REMOVE_VDS, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_VDS_RESTART, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_VDS_RESTART, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_VDS_START, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_VDS_START, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_VDS_STOP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_VDS_STOP, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_SLOW_STORAGE_RESPONSE_TIME, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_FAILED_TO_RUN_VMS, AuditLogSeverity.Error);
            // Install progress has three levels: the plain progress type is Normal, the _WARNING
            // variant is Warning and the _ERROR variant is Error.
            mSeverities.Add(AuditLogType.VDS_INSTALL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_INSTALL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_INSTALL_IN_PROGRESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_INSTALL_IN_PROGRESS_WARNING, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_INSTALL_IN_PROGRESS_ERROR, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_APPROVE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_APPROVE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_UPGRADE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_UPGRADE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_REGISTERED, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_REGISTER_FAILED, AuditLogSeverity.Error);
            // VDS_INITIALIZING is a Warning.
            mSeverities.Add(AuditLogType.VDS_INITIALIZING, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.USER_ADD_VM_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_VM_TEMPLATE_FINISHED_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_VM_TEMPLATE_FINISHED_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_FAILED_ADD_VM_TEMPLATE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_VM_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_UPDATE_VM_TEMPLATE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_VM_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_REMOVE_VM_TEMPLATE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_USER_TO_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_ATTACH_USER_TO_VM, AuditLogSeverity.Error);
            // Login and logout failures are Errors, like the other failed user operations.
            mSeverities.Add(AuditLogType.USER_VDC_LOGIN, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_VDC_LOGIN_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_VDC_LOGOUT, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_VDC_LOGOUT_FAILED, AuditLogSeverity.Error);
            // Each snapshot operation repeats the start, success, failure and failed pattern;
            // commit and undo have only the action and its failed form.
            mSeverities.Add(AuditLogType.USER_CREATE_SNAPSHOT, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_CREATE_SNAPSHOT_FINISHED_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_CREATE_SNAPSHOT_FINISHED_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_FAILED_CREATE_SNAPSHOT, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_SNAPSHOT, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_SNAPSHOT_FINISHED_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_SNAPSHOT_FINISHED_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_FAILED_REMOVE_SNAPSHOT, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_TRY_BACK_TO_SNAPSHOT, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_TRY_BACK_TO_SNAPSHOT_FINISH_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_TRY_BACK_TO_SNAPSHOT_FINISH_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_FAILED_TRY_BACK_TO_SNAPSHOT, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_RESTORE_FROM_SNAPSHOT, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_RESTORE_FROM_SNAPSHOT_FINISH_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_RESTORE_FROM_SNAPSHOT_FINISH_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_FAILED_RESTORE_FROM_SNAPSHOT, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_COMMIT_SNAPSHOT, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_COMMIT_SNAPSHOT, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UNDO_SNAPSHOT, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_UNDO_SNAPSHOT, AuditLogSeverity.Error);
            // Among these migration outcomes, VM_MIGRATION_FAILED and the failure during
            // maintenance are Errors, while VM_MIGRATION_ABORT is a Warning.
            mSeverities.Add(AuditLogType.VM_MIGRATION_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VM_MIGRATION_ABORT, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VM_MIGRATION_FAILED_DURING_MOVE_TO_MAINTANANCE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VM_DOWN_ERROR, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_DETECTED, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VM_MIGRATION_DONE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VM_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VM_WAS_SET_DOWN_DUE_TO_HOST_REBOOT_OR_MANUAL_FENCE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_FAILURE, AuditLogSeverity.Error);
            // Of the two disk-space types, IRS_DISK_SPACE_LOW is a Warning and
            // IRS_DISK_SPACE_LOW_ERROR an Error; the suffix, not the base name, decides the level.
            mSeverities.Add(AuditLogType.IRS_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.IRS_DISK_SPACE_LOW_ERROR, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.IRS_DISK_SPACE_LOW, AuditLogSeverity.Warning);
            // An empty MAC pool is a Warning, while an uninitialized pool and an address already
            // in use are Errors.
            mSeverities.Add(AuditLogType.MAC_POOL_EMPTY, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.MAC_ADDRESSES_POOL_NOT_INITIALIZED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.MAC_ADDRESS_IS_IN_USE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.IRS_HOSTED_ON_VDS, AuditLogSeverity.Normal);
            // Each NETWORK_ action here is Normal and its _FAILED form Error. The cluster match
            // pair follows the same split, with NETWORK_VDS_NETWORK_NOT_MATCH_CLUSTER as the
            // Error.
            mSeverities.Add(AuditLogType.NETWORK_ATTACH_NETWORK_TO_VDS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_ATTACH_NETWORK_TO_VDS_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_DETACH_NETWORK_FROM_VDS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_DETACH_NETWORK_FROM_VDS_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_ADD_BOND, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_ADD_BOND_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_REMOVE_BOND, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_REMOVE_BOND_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_VDS_NETWORK_MATCH_CLUSTER, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_VDS_NETWORK_NOT_MATCH_CLUSTER, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_REMOVE_VM_INTERFACE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_REMOVE_VM_INTERFACE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_ADD_VM_INTERFACE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_ADD_VM_INTERFACE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_UPDATE_VM_INTERFACE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_UPDATE_VM_INTERFACE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_ADD_TEMPLATE_INTERFACE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_ADD_TEMPLATE_INTERFACE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_REMOVE_TEMPLATE_INTERFACE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_REMOVE_TEMPLATE_INTERFACE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_UPDATE_TEMPLATE_INTERFACE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_UPDATE_TEMPLATE_INTERFACE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_ADD_NETWORK, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_ADD_NETWORK_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_REMOVE_NETWORK, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_REMOVE_NETWORK_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_ATTACH_NETWORK_TO_VDS_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_ATTACH_NETWORK_TO_VDS_GROUP_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.NETWORK_DETACH_NETWORK_TO_VDS_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.NETWORK_DETACH_NETWORK_TO_VDS_GROUP_FAILED, AuditLogSeverity.Error);
            // Adding and removing event subscriptions follow the Normal and Error pattern; the
            // update type is listed near the end.
            mSeverities.Add(AuditLogType.USER_ADD_EVENT_SUBSCRIPTION, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_EVENT_SUBSCRIPTION_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_EVENT_SUBSCRIPTION, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_EVENT_SUBSCRIPTION_FAILED, AuditLogSeverity.Error);
            // Each IMPORTEXPORT_ operation is Normal with its _FAILED form Error; the matching
            // STARTING_ types are listed near the end, also as Normal.
            mSeverities.Add(AuditLogType.IMPORTEXPORT_EXPORT_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_EXPORT_VM_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_IMPORT_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_IMPORT_VM_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_REMOVE_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_REMOVE_VM_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_REMOVE_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_REMOVE_TEMPLATE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_EXPORT_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_EXPORT_TEMPLATE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_IMPORT_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_IMPORT_TEMPLATE_FAILED, AuditLogSeverity.Error);
            // VDC_SESSION_LIMIT_WARNING is a Warning, while stopping and starting are Normal.
            mSeverities.Add(AuditLogType.VDC_SESSION_LIMIT_WARNING, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDC_STOP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDC_START, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VM_SET_TO_UNKNOWN_STATUS, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VM_POWER_SAVING, AuditLogSeverity.Normal);
            // VM pool operations: each action is Normal and each failure Error, including a VM
            // that fails to be added while a pool with VMs is being created.
            mSeverities.Add(AuditLogType.USER_ADD_VM_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_VM_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_VM_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_UPDATE_VM_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ADD_VM_POOL_WITH_VMS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_VM_POOL_WITH_VMS_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ADD_VM_POOL_WITH_VMS_ADD_VM_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_VM_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_VM_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ADD_VM_TO_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_VM_TO_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_VM_FROM_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_VM_FROM_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_USER_TO_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACH_AD_GROUP_TO_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACH_USER_TO_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_AD_GROUP_TO_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_DETACH_USER_FROM_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_DETACH_USER_FROM_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_USER_TO_TIME_LEASED_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACH_USER_TO_TIME_LEASED_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_DETACH_USER_FROM_TIME_LEASED_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_DETACH_USER_FROM_TIME_LEASED_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_USER_TO_TIME_LEASED_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_UPDATE_USER_TO_TIME_LEASED_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_USER_TO_VM_FROM_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACH_USER_TO_VM_FROM_POOL_FINISHED_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACH_USER_TO_VM_FROM_POOL_FINISHED_FAILURE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_USER_TO_VM_FROM_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_VM_POOL_WITH_VMS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_UPDATE_VM_POOL_WITH_VMS_FAILED, AuditLogSeverity.Error);
            // User and AD group management follows the same Normal and Error pairing.
            mSeverities.Add(AuditLogType.USER_REMOVE_USER, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_REMOVE_USER, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_AD_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_REMOVE_AD_GROUP, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_DETACH_USER_FROM_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_DETACH_USER_FROM_VM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ADD_USER, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_ADD_USER, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ADD_AD_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_ADD_AD_GROUP, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_AD_GROUP_TO_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACH_AD_GROUP_TO_VM_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_DETACH_AD_GROUP_FROM_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_DETACH_AD_GROUP_FROM_VM_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_USER, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_UPDATE_USER, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_AD_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FAILED_UPDATE_AD_GROUP, AuditLogSeverity.Error);
            // Tag attach and detach pairs are Normal and Error. The template attach and detach
            // types are listed here without failed forms.
            mSeverities.Add(AuditLogType.USER_ATTACH_TAG_TO_USER, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACH_TAG_TO_USER_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_TAG_TO_USER_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACH_TAG_TO_VM_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACH_TAG_TO_USER_GROUP_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_TAG_TO_VM_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_TAG_TO_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACH_TAG_TO_VM_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_TAG_TO_VDS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACH_TAG_TO_VDS_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_DETACH_VDS_FROM_TAG, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_DETACH_VDS_FROM_TAG_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_TAG_TO_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_DETACH_TEMPLATE_FROM_TAG, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_DETACH_VM_FROM_TAG, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_DETACH_VM_FROM_TAG_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_DETACH_USER_FROM_TAG, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_DETACH_USER_FROM_TAG_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_DETACH_USER_GROUP_FROM_TAG, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_DETACH_USER_GROUP_FROM_TAG_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ADD_TAG, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_MOVE_TAG, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_MOVE_TAG_FAILED, AuditLogSeverity.Error);
            // USER_ADD_TAG_FAILED is a Warning, unlike the other tag failures in this group, which
            // are Errors.
            mSeverities.Add(AuditLogType.USER_ADD_TAG_FAILED, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.USER_ADD_BOOKMARK, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_BOOKMARK_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_BOOKMARK, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_UPDATE_BOOKMARK_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_BOOKMARK, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_BOOKMARK_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_TAG, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_TAG_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_TAG, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_UPDATE_TAG_FAILED, AuditLogSeverity.Error);
            // Cluster membership and policy changes for the VDS_GROUP types use the Normal and
            // Error pairing.
            mSeverities.Add(AuditLogType.USER_ADD_VDS_TO_VDS_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_VDS_TO_VDS_GROUP_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_VDS_FROM_VDS_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_VDS_FROM_VDS_GROUP_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_CHANGE_VDS_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_CHANGE_VDS_GROUP_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_SET_DEFAULT_VDS_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_SET_DEFAULT_VDS_GROUP_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_VDS_GROUP_POLICY, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_UPDATE_VDS_GROUP_POLICY_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_RESET_VDS_GROUP_POLICY, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_RESET_VDS_GROUP_POLICY_FAILED, AuditLogSeverity.Error);
            // Utilization, load-balancing and power-saving problems are Warnings rather than
            // Errors.
            mSeverities.Add(AuditLogType.VDS_GROUP_HIGH_UTILIZATION, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_GROUP_LOW_UTILIZATION, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VM_LOAD_BALANCING_FAILED, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VM_POWER_SAVING_FAILED, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.USER_CHANGE_VM_VDS_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_CHANGE_VM_VDS_GROUP_FAILED, AuditLogSeverity.Error);
            // Host memory and CPU thresholds come in pairs: the plain type is a Warning and the
            // _ERROR type an Error. The network, swap and VM CPU types have only the Warning form.
            mSeverities.Add(AuditLogType.VDS_LOW_MEMORY, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_LOW_MEMORY_ERROR, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_HIGH_CPU_USE, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_HIGH_CPU_USE_ERROR, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_HIGH_NETWORK_USE, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_HIGH_SWAP_USE, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_LOW_SWAP, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VDS_HIGH_MEMORY_USE, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.VM_HIGH_CPU_USE, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.USER_ADD_VDS_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_VDS_GROUP_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_VDS_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_UPDATE_VDS_GROUP_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_VDS_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_VDS_GROUP_FAILED, AuditLogSeverity.Error);
            // Permission and role changes, including action groups on roles, follow the Normal and
            // Error pairing.
            mSeverities.Add(AuditLogType.USER_ADD_PERMISSION, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_PERMISSION_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_PERMISSION, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_PERMISSION_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ADD_ROLE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_ROLE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_ROLE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_UPDATE_ROLE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_ROLE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_ROLE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACHED_ACTION_GROUP_TO_ROLE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACHED_ACTION_GROUP_TO_ROLE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_DETACHED_ACTION_GROUP_FROM_ROLE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_DETACHED_ACTION_GROUP_FROM_ROLE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ADD_ROLE_WITH_ACTION_GROUP, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_ROLE_WITH_ACTION_GROUP_FAILED, AuditLogSeverity.Error);
            // MAC_POOL_SIZE_EXCEEDED is an Error, while MAC_POOL_EMPTY above is a Warning.
            mSeverities.Add(AuditLogType.MAC_POOL_SIZE_EXCEEDED, AuditLogSeverity.Error);
            // Host network, storage and query failures in this run are all Errors.
            mSeverities.Add(AuditLogType.VDS_NETWORKS_OUT_OF_SYNC, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_NETWORK_MTU_DIFFER_FROM_LOGICAL_NETWORK, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_STORAGE_DOMAIN_UNREACHABLE, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_CONNECT_STORAGE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_DISCONNECT_STORAGE_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_GET_STATS_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_GET_CAPABILITIES_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.VDS_NETWORK_REFRESHED, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_NETWORK_REFRESH_FAILED, AuditLogSeverity.Error);
            // Storage pool and domain operations follow the Normal and Error pairing, including
            // activate, deactivate, extend and forced removal.
            mSeverities.Add(AuditLogType.USER_ADD_STORAGE_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_STORAGE_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_STORAGE_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_UPDATE_STORAGE_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_STORAGE_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_STORAGE_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ADD_STORAGE_DOMAIN, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ADD_STORAGE_DOMAIN_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_UPDATE_STORAGE_DOMAIN, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_UPDATE_STORAGE_DOMAIN_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_STORAGE_DOMAIN, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_STORAGE_DOMAIN_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ATTACH_STORAGE_DOMAIN_TO_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ATTACH_STORAGE_DOMAIN_TO_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_DETACH_STORAGE_DOMAIN_FROM_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_DETACH_STORAGE_DOMAIN_FROM_POOL_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ACTIVATED_STORAGE_DOMAIN, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ACTIVATE_STORAGE_DOMAIN_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_DEACTIVATED_STORAGE_DOMAIN, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_DEACTIVATE_STORAGE_DOMAIN_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.SYSTEM_DEACTIVATE_STORAGE_DOMAIN_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_EXTENDED_STORAGE_DOMAIN, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_EXTENDED_STORAGE_DOMAIN_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_CONNECT_HOSTS_TO_LUN_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_REMOVE_VG, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_REMOVE_VG_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.USER_ACTIVATE_STORAGE_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ACTIVATE_STORAGE_POOL_FAILED, AuditLogSeverity.Error);
            // Storage pool status changes split by cause: a failed change and no host for SPM are
            // Errors, the three PROBLEMATIC variants are Warnings, and the variant from
            // non-operational, listed near the end, is Normal.
            mSeverities.Add(AuditLogType.SYSTEM_FAILED_CHANGE_STORAGE_POOL_STATUS, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.SYSTEM_CHANGE_STORAGE_POOL_STATUS_NO_HOST_FOR_SPM, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.SYSTEM_CHANGE_STORAGE_POOL_STATUS_PROBLEMATIC, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.SYSTEM_CHANGE_STORAGE_POOL_STATUS_PROBLEMATIC_SEARCHING_NEW_SPM, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.SYSTEM_CHANGE_STORAGE_POOL_STATUS_PROBLEMATIC_WITH_ERROR, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.USER_FORCE_REMOVE_STORAGE_DOMAIN, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_FORCE_REMOVE_STORAGE_DOMAIN_FAILED, AuditLogSeverity.Error);
            // Reconstruct master: success is Normal, failure with no master is a Warning and plain
            // failure is an Error; an out-of-sync master domain is a Warning.
            mSeverities.Add(AuditLogType.RECONSTRUCT_MASTER_DONE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.RECONSTRUCT_MASTER_FAILED_NO_MASTER, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.RECONSTRUCT_MASTER_FAILED, AuditLogSeverity.Error);
            mSeverities.Add(AuditLogType.SYSTEM_MASTER_DOMAIN_NOT_IN_SYNC, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.RECOVERY_STORAGE_POOL_FAILED, AuditLogSeverity.Error);
            // These four VDS_ALERT_ types are the only ones in the table mapped to Alert.
            mSeverities.Add(AuditLogType.VDS_ALERT_FENCE_IS_NOT_CONFIGURED, AuditLogSeverity.Alert);
            mSeverities.Add(AuditLogType.VDS_ALERT_FENCE_TEST_FAILED, AuditLogSeverity.Alert);
            mSeverities.Add(AuditLogType.VDS_ALERT_FENCE_OPERATION_FAILED, AuditLogSeverity.Alert);
            mSeverities.Add(AuditLogType.VDS_ALERT_FENCE_OPERATION_SKIPPED, AuditLogSeverity.Alert);
            // From here the entries are not grouped by subject; in a Dictionary their position has
            // no effect.
            mSeverities.Add(AuditLogType.TASK_CLEARING_ASYNC_TASK, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.TASK_STOPPING_ASYNC_TASK, AuditLogSeverity.Normal);
            // UNASSIGNED is listed explicitly as Normal. An entry of Normal and no entry store the
            // same severity, but a listed type avoids the startup Warn from checkSeverities and
            // the per-call Info line in log.
            mSeverities.Add(AuditLogType.UNASSIGNED, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_RUN_ONCE_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_RUN_ONCE_VM_WITH_CUSTOM_SETTINGS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VM_DOWN, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.MERGE_SNAPSHOTS_ON_HOST, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_SOFT_RECOVER, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VM_MIGRATION_TO_SERVER_FAILED, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_PREVIEW_SNAPSHOT, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_PREVIEW_SNAPSHOT_FINISHED_SUCCESS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VM_LOAD_BALANCING, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_POWER_SAVING_STARTED, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_POWER_SAVING_STOPPED, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_NETWORK_CHANGES_COMMITTED, AuditLogSeverity.Normal);
            // The failed commit of network changes is an Error, while the committed form above is
            // Normal.
            mSeverities.Add(AuditLogType.VDS_NETWORK_CHANGES_COMMIT_FAILED, AuditLogSeverity.Error);
            // VM_MEMORY_WARNING is a Warning.
            mSeverities.Add(AuditLogType.VM_MEMORY_WARNING, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.USER_VDS_MAINTENANCE, AuditLogSeverity.Normal);
            // The account-state events are recorded as Normal, not as failures.
            mSeverities.Add(AuditLogType.USER_ACCOUNT_PASSWORD_EXPIRED, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ACCOUNT_DISABLED_OR_LOCKED, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_ACCOUNT_EXPIRED, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_VDC_SESSION_TERMINATED, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.SYSTEM_DEACTIVATED_STORAGE_DOMAIN, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.SYSTEM_CHANGE_STORAGE_POOL_STATUS_PROBLEMATIC_FROM_NON_OPERATIONAL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.RECOVERY_STORAGE_POOL, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.USER_UPDATE_EVENT_SUBSCRIPTION, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.EVENT_NOTIFICATION_SENT, AuditLogSeverity.Normal);
            // The IMPORTEXPORT_STARTING_ types are all Normal, separate from the finished and
            // failed forms listed earlier.
            mSeverities.Add(AuditLogType.IMPORTEXPORT_STARTING_EXPORT_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_STARTING_IMPORT_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_STARTING_EXPORT_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_STARTING_IMPORT_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_STARTING_REMOVE_VM, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.IMPORTEXPORT_STARTING_REMOVE_TEMPLATE, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VDS_FENCE_STATUS, AuditLogSeverity.Normal);
            mSeverities.Add(AuditLogType.VM_CLEARED, AuditLogSeverity.Normal);
            // The last two storage connection failures are Warnings, while
            // VDS_CONNECT_STORAGE_FAILED above is an Error.
            mSeverities.Add(AuditLogType.CONNECT_STORAGE_SERVERS_FAILED, AuditLogSeverity.Warning);
            mSeverities.Add(AuditLogType.CONNECT_STORAGE_POOL_FAILED, AuditLogSeverity.Warning);

            // This runs after the table is filled so it can report every type that was left out.
            checkSeverities();
        }
    }
}
