/*
 * Searches the audit log with the user's search text, adding an "events:" prefix when the text
 * lacks one, and writes each hit as a CLIEvent.
 */
using System;
using System.Management.Automation;
using VdcCommon;
using VdcDAL;
using VdcFrontend;
using VdcCommon.Interfaces;

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Select, "Event", DefaultParameterSetName = "details")]
    public class PSCmdlet_Select_Events : PSCmdletWithSearch
    {
        protected override string getErrorType()
        {
            return "UnableToSelectEvents";
        }

        protected override void QProcessRecord()
        {
            // Takes the first word before ':' or a space and lowercases it. For example, "Events:
            // severity=error" yields "events" and is left unchanged, while "severity=error"
            // becomes "events: severity=error".
            string str = SearchText.Trim().Split(new char[] { ':', ' ' })[0].ToLower();
            if (!(str == "event" || str == "events")) SearchText = "events: " + SearchText;
            Search(SearchType.AuditLog);
        }

        /// <summary>
        /// Each search result is cast to AuditLog and wrapped in a CLIEvent for output.
        /// </summary>
        protected override void WriteConcreteObject(SearchType searchType, IVdcQueryable res)
        {
            WriteObject(new CLIEvent((AuditLog)res));
        }
    }
}
