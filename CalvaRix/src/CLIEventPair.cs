/*
 * Wraps an event_map row for the command line, copying its up and down event names into settable
 * string properties.
 */
using VdcCommon.VdcQueries;
using VdcDAL;

namespace CalvaRix
{
    public class CLIEventPair : CLIObject
    {
        public CLIEventPair(event_map event_map)
        {
            this.EventUpName = event_map.event_up_name;
            this.EventDownName = event_map.event_down_name;
        }

        public string EventUpName { get; set; }

        public string EventDownName { get; set; }
    }
}
