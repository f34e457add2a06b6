/*
 * A button that opens and closes an attached ContextMenu. The menu can be toggled by executing the
 * DropDownCommand routed command, which the button binds to itself in its constructor. When
 * IsDropDownOnly is true, an ordinary click also toggles it. Assigning a menu makes the button its
 * placement target, so the menu pops up relative to this button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace UI.WPFClient
{
    public class DropDownButton : Button
    {
        #region Commands
        /// <summary>
        /// Static and shared by all instances. Each button handles the command through its own
        /// CommandBinding, so the command acts on the button it is executed on.
        /// </summary>
        public static RoutedCommand DropDownCommand = new RoutedCommand("DropDown", typeof(DropDownButton));
        #endregion

        #region DependencyProperty's
        public static readonly DependencyProperty DropMenuProperty = DependencyProperty.Register("DropMenu", typeof(ContextMenu), typeof(DropDownButton),
            new UIPropertyMetadata(null, DropMenuChanged));

        /// <summary>
        /// Defaults to true, so a click opens the menu unless this is turned off. When it is false,
        /// only DropDownCommand toggles the menu.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOnlyProperty = DependencyProperty.Register("IsDropDownOnly", typeof(bool), typeof(DropDownButton),
            new UIPropertyMetadata(true));
        #endregion

        #region Properties
        public ContextMenu DropMenu
        {
            get { return (ContextMenu)GetValue(DropMenuProperty); }
            set { SetValue(DropMenuProperty, value); }
        }

        private static void DropMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dditem = (DropDownButton)d;
            dditem.DropMenuChanged();
        }

        public bool IsDropDownOnly
        {
            get { return (bool)GetValue(IsDropDownOnlyProperty); }
            set { SetValue(IsDropDownOnlyProperty, value); }
        }
        #endregion

        #region Constructors
        public DropDownButton()
        {
            CommandBindings.Add(new CommandBinding(DropDownCommand, DropDownExecuted));
        }
        #endregion

        #region Eventhandler
        private void DropDownExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DropDown();
            // Marking the command as handled stops it from bubbling on to ancestors that also bind
            // DropDownCommand.
            e.Handled = true;
        }

        private void DropMenuChanged()
        {
            if (DropMenu != null)
                DropMenu.PlacementTarget = this;
        }
        #endregion

        #region Methods
        protected override void OnClick()
        {
            base.OnClick();
            // base.OnClick runs first, so the Click event and any bound Command fire before the
            // menu opens.
            if (IsDropDownOnly == true)
            {
                DropDown();
            }
        }

        private void DropDown()
        {
            if (DropMenu != null)
                DropMenu.IsOpen = !DropMenu.IsOpen;
        }
        #endregion
    }
}
