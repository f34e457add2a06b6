/*
 * A view whose selection handler copies a ListBox's current selection into a ListModel.
 */
using System.Windows.Controls;

namespace UI.WPFClient
{
    public class ListView : ViewBase
    {
        /// <summary>Where the list's dialogs open (the views use it; written).</summary>
        [Unity.Dependency]
        public WindowManager WindowManager { get; set; }

        public void List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox sl = (ListBox)sender;
            Common.ListModel lm = Model as Common.ListModel;
            if (lm != null) 
            {
                lm.SelectedItem = sl.SelectedItem;
                // A new list is built from the items, so the model holds a snapshot instead of the
                // control's live collection.
                lm.SelectedItems = new System.Collections.ArrayList(sl.SelectedItems);
            }
        }
    }
}
