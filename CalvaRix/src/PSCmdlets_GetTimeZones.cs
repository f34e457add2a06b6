/*
 * Get-TimeZones cmdlet: returns the time zones from the data provider, either all of them or the
 * single one whose key equals Name. It raises an invalid-data error when none match.
 */
#region Using Directives
using System.Collections.Generic;
using System.Management.Automation;
using System.Linq;
using UI.Common;
#endregion

namespace CalvaRix
{
    [Cmdlet(VerbsCommon.Get, "TimeZones")]
    public class PSCmdlets_GetTimeZones : PSCmdlet
    {
        private string _name;

        [Parameter(Mandatory = false, ValueFromPipeline = true, ParameterSetName = "name", ValueFromPipelineByPropertyName = true)]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        protected override string getErrorType()
        {
            return "UnableToGetTimeZone";
        }


        protected override void QProcessRecord()
        {
            List<CLITimeZone> timeZones = GetTimeZones(Name);

            if (timeZones.Count > 0)
            {
                // Writes the list as one object rather than enumerating it item by item.
                WriteObject(timeZones);
                return;
            }
            ThrowErrorInvalidData("No time zones found!", null);
        }

        private List<CLITimeZone> GetTimeZones(string filter)
        {
            KeyValuePair<string, string> resTz;
            List<CLITimeZone> tzl = new List<CLITimeZone>();
            // A null or empty Name returns every zone.
            if (string.IsNullOrEmpty(filter))
                DataProvider.GetTimeZoneList().Each(a => tzl.Add(new CLITimeZone(a.Key, a.Value))); 
            else
            {
                // This is an exact, case-sensitive key match. With no match, FirstOrDefault yields
                // a default pair whose Key is null, which the check below skips.
                resTz = System.Linq.Enumerable.FirstOrDefault(DataProvider.GetTimeZoneList(), a => a.Key == filter);
                if (resTz.Key != null)
                    tzl.Add(new CLITimeZone(resTz.Key, resTz.Value));
            }
            return tzl;
        }

    }
}
