/*
 * Declares New, Edit and Remove as shared routed commands, which controls can bind to and command
 * bindings can handle.
 */
using System.Windows.Input;

namespace UI.WPFClient
{
    public static class Commands
    {
        /// <summary>
        /// The owner type and name identify the command, and every binding shares the one static
        /// instance.
        /// </summary>
        public static RoutedCommand NewCommand = new RoutedCommand("New", typeof(Commands));
        public static RoutedCommand EditCommand = new RoutedCommand("Edit", typeof(Commands));
        public static RoutedCommand RemoveCommand = new RoutedCommand("Remove", typeof(Commands));
    }
}
