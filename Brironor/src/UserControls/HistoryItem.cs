/*
 * Holds one history entry: a severity, a time and a message, set through the properties or all at
 * once by the three-argument constructor.
 */
using System;

namespace Brironor.UserControls
{
    public class HistoryItem
    {
        HistoryItemSeverity severity;
        string message;
        DateTime time;

        public HistoryItemSeverity Severity
        {
            get { return severity; }
            set { severity = value; }
        }
        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Leaves time at DateTime.MinValue, message null and severity at its zero value.
        /// </summary>
        public HistoryItem()
        {
        }

        public HistoryItem(HistoryItemSeverity severity, DateTime time, string message)
        {
            this.severity = severity;
            this.time = time;
            this.message = message;
        }
    }
}
