/*
 * Holds the ordered list of boot devices for a virtual machine: hard disk, CD-ROM and network,
 * each a FieldModel whose Value is a BootSequence letter. The move commands reorder the selected
 * entry in place within the ObservableCollection. Sequence reads the current order back as a
 * single BootSequence value, skipping entries whose IsChangeAllowed is false. Each selection
 * change re-evaluates whether the move commands may run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using Unity;
using System.Collections.ObjectModel;

namespace UI.Common
{
    public class BootSequenceModel : ListModel
    {
        public UICommand MoveItemUpCommand { get; private set; }
        public UICommand MoveItemDownCommand { get; private set; }

        public new IList<FieldModel> Items { get { return (IList<FieldModel>)base.Items; } set { base.Items = value; } }
        /// <summary>
        /// Casts Items back to ObservableCollection so that Move can be used; the cast holds while
        /// Items is the collection built in InitializeItems.
        /// </summary>
        ObservableCollection<FieldModel> ObservableItems { get { return (ObservableCollection<FieldModel>)Items; } }
        public FieldModel NetworkOption { get { return Items.First(a => (BootSequence)a.Value == BootSequence.N); } }
        public FieldModel CdromOption { get { return Items.First(a => (BootSequence)a.Value == BootSequence.D); } }

        public BootSequence Sequence
        {
            get
            {
                // Concatenates the enum names of the enabled entries in list order and parses the
                // result, so with the order C, N, D and CD-ROM disabled the string is "CN".
                string bootSequence = Items.Where(a => a.IsChangeAllowed == true).Select(a => (BootSequence)a.Value).Aggregate(string.Empty, (a, b) => a += b);
                return (BootSequence)Enum.Parse(typeof(BootSequence), bootSequence);
            }
        }

        public BootSequenceModel(IUnityContainer container)
            : base(container)
        {
            MoveItemUpCommand = new UICommand(MoveItemUp);
            MoveItemDownCommand = new UICommand(MoveItemDown);
            InitializeItems();
            UpdateActionAvailability();
        }

        public int SelectedItemIndex
        {
            get { return SelectedItem == null ? -1 : Items.IndexOf((FieldModel)SelectedItem); }
        }

        void MoveItemDown()
        {
            // With three items, index 2 is already last and nothing moves, while index 0 moves to
            // 1.
            if (SelectedItemIndex < Items.Count - 1)
            {
                ObservableItems.Move(SelectedItemIndex, SelectedItemIndex + 1);
            }
        }

        void MoveItemUp()
        {
            if (SelectedItemIndex > 0)
            {
                ObservableItems.Move(SelectedItemIndex, SelectedItemIndex - 1);
            }
        }

        void InitializeItems()
        {
            Items = new ObservableCollection<FieldModel> 
                {
                    new FieldModel { Title = "Hard Disk", Value = BootSequence.C },
                    new FieldModel { Title = "CD-ROM", Value = BootSequence.D },
                    new FieldModel { Title = "Network (PXE)", Value = BootSequence.N }
                };
        }

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            UpdateActionAvailability();
        }

        void UpdateActionAvailability()
        {
            // Both move commands depend only on whether something is selected; the boundary checks
            // live in MoveItemUp and MoveItemDown.
            MoveItemUpCommand.IsExecutionAllowed = SelectedItem != null;
            MoveItemDownCommand.IsExecutionAllowed = SelectedItem != null;
        }
    }
}
