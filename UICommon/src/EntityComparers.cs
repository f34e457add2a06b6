using System.Collections.Generic;
using VdcDAL;
namespace UI.Common
{
    /// <summary>
    /// Two tags are equal when their tag_id matches, whatever their other fields hold. Equal
    /// references short-circuit, which also makes two nulls equal.
    /// </summary>
    public class TagsEqualityComparer : IEqualityComparer<tags>
    {
        #region IEqualityComparer<tags> Members

        public bool Equals(tags x, tags y)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            // If only one of the two tags is null, this throws.
            return x.tag_id == y.tag_id;
        }

        public int GetHashCode(tags tag)
        {
            return tag.tag_id.GetHashCode();
        }

        #endregion
    }

    #region SPICE
    public sealed class SpiceMenuItemEventArgs : System.EventArgs
    {
        /// <summary>
        /// The event args for the event that occurs when a user selects a SPICE Menu Item, containing
        /// the Id of the Menu Item that was selected
        /// </summary>
        /// <param name="menuItemId">The Id of the Selected Menu Item</param>
        public SpiceMenuItemEventArgs(int menuItemId)
        {
            this.MenuItemId = menuItemId;
        }

        /// <summary>
        /// Gets the Id of the Menu Item that was selected.
        /// </summary>
        public int MenuItemId
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Carries an integer error code with the event. Its meaning is defined by whoever raises the
    /// event.
    /// </summary>
    public sealed class ErrorCodeEventArgs : System.EventArgs
    {
        public ErrorCodeEventArgs(int errorCode)
        {
            this.ErrorCode = errorCode;
        }

        public int ErrorCode
        {
            get;
            private set;
        }
    }
    #endregion
}
