/*
 * Trigger action that starts its Storyboard each time the trigger fires, ignoring the parameter it
 * is given.
 */
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

namespace UI.WPFClient
{
    public class BeginStoryboard : TriggerAction<FrameworkElement>
    {
        public Storyboard Storyboard { get; set; }

        protected override void Invoke(object parameter)
        {
            Storyboard.Begin();
        }
    }
}
