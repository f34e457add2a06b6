/*
 * Registers an attached property named Location of type Location. Any DependencyObject can carry
 * it, read and written through the static GetLocation and SetLocation pair.
 */
using System.Windows;

namespace UI.WPFClient
{
    public class ItemLocation : DependencyObject
    {
        public static readonly DependencyProperty LocationProperty =
            DependencyProperty.RegisterAttached("Location",
              typeof(Location), typeof(ItemLocation));

        public static Location GetLocation(DependencyObject obj)
        {
            return (Location)obj.GetValue(LocationProperty);
        }

        public static void SetLocation(DependencyObject obj, Location value)
        {
            obj.SetValue(LocationProperty, value);
        }
    }
}
