/*
 * Shows overlay windows on a grid, with a shared back surface placed just beneath the top window.
 * AddDragSurface must run first, because AddWindow and RemoveWindow use the grid and the surface
 * it creates. Each open window takes two z-index slots, one for the back surface and one for
 * itself. Removing a window gives up both slots and moves focus to the most recently added window
 * that remains.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UI.WPFClient
{
    public class WindowManager
    {
        #region Fields

        readonly IList<WindowView> windows = new List<WindowView>();

        /// <summary>
        /// Highest z-index in use. It grows by 2 for each window added and shrinks by 2 for each
        /// window removed.
        /// </summary>
        int lastZIndex;

        WindowSurface backSurface;

        Grid dragSurface;

        #endregion

        #region Methods

        /// <summary>
        /// Add the drag surface
        /// To be called from the main page
        /// </summary>
        /// <param name="obj"></param>
        public void AddDragSurface(Grid obj)
        {
            // Replaces any earlier surfaces. The back surface is added to the grid once, here.
            dragSurface = obj;
            backSurface = new WindowSurface();
            dragSurface.Children.Add(backSurface);
        }

        /// <summary>
        /// Add a window to the WindowManager
        /// </summary>
        /// <param name="window"></param>
        public void AddWindow(WindowView window)
        {
            // To avoid (hacky visual effect)
            if (!DesignerProperties.GetIsInDesignMode(window))
            {
                // Focus is given once the window is loaded, because an element not yet in the
                // visual tree cannot receive keyboard focus.
                window.Loaded += (sender, e) => Keyboard.Focus(window);
                backSurface.HasOpenedWindow = true;
                // The back surface moves above everything opened so far, and the window is then
                // placed one slot higher. With the first window the surface gets 1 and the window
                // 2. With a second window, 3 and 4.
                Panel.SetZIndex(backSurface, ++lastZIndex);

                windows.Add(window);
                dragSurface.Children.Add(window);

                // Reset the position of the Window
                window.HorizontalAlignment = HorizontalAlignment.Left;
                window.VerticalAlignment = VerticalAlignment.Top;
                // Centers the window using its explicit Width and Height. For example, an 800 by
                // 600 grid and a 400 by 300 window give a left margin of 200 and a top margin of
                // 150.
                window.Margin = new Thickness(dragSurface.ActualWidth / 2 - window.Width / 2, dragSurface.ActualHeight / 2 - window.Height / 2, 0, 0);

                // Set focus the Window
                Panel.SetZIndex(window, ++lastZIndex);
            }
            else
            {
                // In the designer the window is hidden and not tracked.
                window.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Remove a window from the WindowManager
        /// </summary>
        /// <param name="window"></param>
        public void RemoveWindow(WindowView window)
        {
            // When the removed window loses focus, focus moves to the last window still in the
            // list.
            window.LostKeyboardFocus += (sender, e) =>
            {
                if (windows.Count > 0)
                    Keyboard.Focus(windows[windows.Count - 1]);
            };

            dragSurface.Children.Remove(window);
            windows.Remove(window);

            // Undoes the two slots this window used. For example, after closing the second of two
            // windows lastZIndex is 2 and the surface goes to 1, just under the window left at 2.
            // After closing the last one the surface sits at -1.
            lastZIndex -= 2;
            Panel.SetZIndex(backSurface, lastZIndex - 1);

            if (windows.Count == 0)
                backSurface.HasOpenedWindow = false;
        }

        public void CloseAll()
        {
            // Runs backwards because RemoveWindow deletes from the same list, which would shift
            // the indexes of a forward loop.
            for (int i = windows.Count - 1; i >= 0; i--)
            {
                RemoveWindow(windows[i]);
            }

        }

        #endregion
    }
}
