/*
 * Hosts window views on one grid set by AddDragSurface, which must run before any window opens. A
 * registered view joins the grid only when it raises Opened. It is then centered in the grid's
 * current size and stacked above a shared backing surface. Each open raises the z-index counter by
 * two: one for the surface, one for the window. Each close lowers it by two, keeping the surface
 * just beneath the top remaining window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UI.Common;

namespace UI.WPFClient
{
    public class WindowManager
    {
        readonly IList<WindowView> windows = new List<WindowView>();

        int lastZIndex;
        WindowSurface backSurface;
        Grid dragSurface;

        public void AddDragSurface(Grid obj)
        {
            this.dragSurface = obj;
            this.backSurface = new WindowSurface();

            this.dragSurface.Children.Add(this.backSurface);
        }

        public void AddWindow(WindowView window)
        {
            // In the designer no handlers attach, so the view is hidden and never opens onto the
            // grid.
            if (DesignerProperties.GetIsInDesignMode(window))
            {
                window.Visibility = Visibility.Collapsed;
            }
            else
            {
                window.Opened += this.Window_Opened;
                window.Closed += this.Window_Closed;
                window.Loaded += this.View_Loaded;
            }
        }

        void View_Loaded(object sender, RoutedEventArgs e)
        {
            var window = (WindowView)sender;
            Keyboard.Focus(window);
        }

        void Window_Opened(object sender, EventArgs e)
        {
            var wnd = (WindowView)sender;

            this.backSurface.HasOpenedWindow = true;
            Panel.SetZIndex(this.backSurface, this.lastZIndex += 1);

            this.windows.Add(wnd);
            this.dragSurface.Children.Add(wnd);

            wnd.HorizontalAlignment = HorizontalAlignment.Left;
            wnd.VerticalAlignment = VerticalAlignment.Top;

            // The margin is measured from the top-left corner to center the window. For example, a
            // 300-wide window on an 800-wide grid gets a left margin of 250.
            wnd.Margin = new Thickness(
                  (this.dragSurface.ActualWidth / 2) - (wnd.Width / 2),
                  (this.dragSurface.ActualHeight / 2) - (wnd.Height / 2),
                  0, 0);

            Panel.SetZIndex(wnd, this.lastZIndex += 1);
        }

        void Window_Closed(object sender, EventArgs e)
        {
            var wnd = (WindowView)sender;

            this.dragSurface.Children.Remove(wnd);
            this.windows.Remove(wnd);

            // Example: opening A sets the surface to 1 and A to 2. Opening B sets the surface to 3
            // and B to 4. Closing B brings the counter back to 2 and the surface to 1, just under
            // A.
            this.lastZIndex -= 2;
            Panel.SetZIndex(this.backSurface, this.lastZIndex - 1);

            // The surface's open flag clears only once no window remains.
            if (this.windows.Count == 0)
                this.backSurface.HasOpenedWindow = false;
        }

        /// <summary>
        /// Closes a window added by AddWindow; Window_Closed then takes it off the surface (the views
        /// call it; written).
        /// </summary>
        public void RemoveWindow(WindowView window)
        {
            if (window != null)
                window.IsOpen = false;
        }

        public void CloseAll()
        {
            // A copy is iterated because closing a window fires Closed, which removes it from the
            // list mid-loop.
            this.windows.ToList().Where(win => win.IsOpen)
                .Each(win => win.IsOpen = false);
        }
    }
}
