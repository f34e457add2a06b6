/*
 * Direction to fit along: both axes, only vertical, or only horizontal.
 */
namespace Brironor.WebControls
{
    public enum FitDirection
    {
        Both,
        Vertical,
        Horizontal
    }
}
