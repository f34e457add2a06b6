using System.Windows;
using System.Windows.Controls;

namespace UI.WPFClient
{
    /// <summary>
    /// The model for handling surface that are in reality not a Window
    /// </summary>
    public class WindowSurface : Canvas
    {
        public static readonly DependencyProperty HasOpenedWindowProperty =
            DependencyProperty.Register("HasOpenedWindow", typeof(bool), typeof(WindowSurface), new UIPropertyMetadata(false));

        /// <summary>
        /// WindowManager sets this while at least one dialog is open and clears it when the last
        /// dialog is removed.
        /// </summary>
        public bool HasOpenedWindow
        {
            get { return (bool)GetValue(HasOpenedWindowProperty); }
            set { SetValue(HasOpenedWindowProperty, value); }
        }
    }
}
