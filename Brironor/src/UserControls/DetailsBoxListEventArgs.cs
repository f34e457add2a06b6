/*
 * Carries the drop-down's selected value and index from DetailsBox to ListSelectionChanged
 * handlers; both are fixed when it is constructed.
 */
using System;

namespace Brironor.UserControls
{
    public sealed class DetailsBoxListEventArgs : EventArgs
    {
        public string SelectedValue { get { return selectedValue; } }
        public int SelectedIndex { get { return selectedIndex; } }

        private readonly string selectedValue;
        private readonly int selectedIndex;

        public DetailsBoxListEventArgs(string selectedValue, int selectedIndex)
        {
            this.selectedValue = selectedValue;
            this.selectedIndex = selectedIndex;
        }
    }
}
