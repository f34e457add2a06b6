/*
 * A Canvas with a bindable HasOpenedWindow flag that is false by default. The class never sets the
 * flag itself, so bindings or other code must set it.
 */
using System.Windows;

namespace UI.WPFClient
{
    public class WindowSurface : System.Windows.Controls.Canvas
    {
        public static readonly DependencyProperty HasOpenedWindowProperty = DependencyProperty.Register(
            "HasOpenedWindow",
            typeof(bool),
            typeof(WindowSurface),
            new UIPropertyMetadata(false));

        public bool HasOpenedWindow
        {
            get { return (bool)GetValue(HasOpenedWindowProperty); }
            set { SetValue(HasOpenedWindowProperty, value); }
        }
    }
}
