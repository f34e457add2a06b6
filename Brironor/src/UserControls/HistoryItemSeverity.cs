/*
 * Severity levels for a history item, in rising order: Normal, Warning, Error.
 */
using System.Web.UI;

namespace Brironor.UserControls
{
    public enum HistoryItemSeverity
    {
        Normal,
        Warning,
        Error
    }
}
