/*
 * Defines a SpiceMenuItem subtype whose only addition is a constructor that stores the given id.
 */
namespace UI.Common
{
    public class SpiceMenuSeparatorItem : SpiceMenuItem
    {
        public SpiceMenuSeparatorItem(int id)
        {
            this.Id = id;
        }
    }
}
