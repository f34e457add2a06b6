using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace UI.WPFClient
{
    /// <summary>
    /// Lets a window be moved by dragging its DragHandle (or the window itself when there is none):
    /// the left and top margin follow the mouse, as WindowManager places windows by margin (written:
    /// WindowView attaches it; no file declared it).
    /// </summary>
    public class DraggableBehavior : Behavior<FrameworkElement>
    {
        private Point lastPosition;
        private bool dragging;

        public FrameworkElement DragHandle { get; set; }

        /// <summary>
        /// Set DragHandle before the behavior is attached. The handlers are added to and removed
        /// from whatever Handle returns at that moment.
        /// </summary>
        private FrameworkElement Handle
        {
            get { return DragHandle ?? AssociatedObject; }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Handle.MouseLeftButtonDown += Handle_MouseLeftButtonDown;
            Handle.MouseMove += Handle_MouseMove;
            Handle.MouseLeftButtonUp += Handle_MouseLeftButtonUp;
        }

        protected override void OnDetaching()
        {
            Handle.MouseLeftButtonDown -= Handle_MouseLeftButtonDown;
            Handle.MouseMove -= Handle_MouseMove;
            Handle.MouseLeftButtonUp -= Handle_MouseLeftButtonUp;
            base.OnDetaching();
        }

        private void Handle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Positions are taken in the parent's coordinates, which stay put while the window
            // moves. Measured against the window itself, each step would shift the frame it is
            // measured in.
            var parent = (UIElement)AssociatedObject.Parent;
            if (parent == null)
                return;
            lastPosition = e.GetPosition(parent);
            // Dragging starts only if capture succeeds. Capture keeps MouseMove and
            // MouseLeftButtonUp coming when the pointer outruns the handle.
            dragging = Handle.CaptureMouse();
        }

        private void Handle_MouseMove(object sender, MouseEventArgs e)
        {
            var parent = (UIElement)AssociatedObject.Parent;
            if (!dragging || parent == null)
                return;
            Point position = e.GetPosition(parent);
            Thickness margin = AssociatedObject.Margin;
            // The margin grows by the step since the last event: going from (100, 50) to (110, 45)
            // moves the window 10 right and 5 up.
            margin.Left += position.X - lastPosition.X;
            margin.Top += position.Y - lastPosition.Y;
            AssociatedObject.Margin = margin;
            lastPosition = position;
        }

        private void Handle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (dragging)
            {
                dragging = false;
                Handle.ReleaseMouseCapture();
            }
        }
    }
}
