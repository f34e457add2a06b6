/*
 * Fires its actions with a null parameter when a key press on the element matches Gesture.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace UI.WPFClient
{
    public class KeyTrigger : TriggerBase<FrameworkElement>
    {
        public KeyGesture Gesture { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.KeyDown += new KeyEventHandler(AssociatedObject_KeyDown);
        }

        private void AssociatedObject_KeyDown(object sender, KeyEventArgs e)
        {
            if (Gesture.Matches(sender, e))
            {
                InvokeActions(null);
                // Marking the event handled stops it from bubbling further, so ancestors do not
                // also react to the key.
                e.Handled = true;
            }
        }
    }
}
