/*
 * Moves keyboard focus to the element once, at the moment the behavior is attached to it.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace UI.WPFClient
{
    public class AutoFocusBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Focus();
        }
    }
}
