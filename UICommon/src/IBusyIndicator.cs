/*
 * Contract for a component exposing a settable busy flag.
 */
namespace UI.Common
{
    public interface IBusyIndicator
    {
        bool IsBusy { get; set; }
    }
}
