/*
 * Edits a cluster's host-selection policy: the algorithm, the over-commit duration and the low and
 * high utilization levels. The model bound to the displayed VDSGroup creates a second instance
 * from the container as its Window, fills it from the entity, and wires OK and Cancel back to its
 * own OnSave and Cancel. OnSave validates the window, copies its values onto a clone of the entity
 * and runs UpdateVdsGroup, closing the window only on success. Changing SelectionAlgorithm decides
 * which fields apply and refills the levels from values cached per algorithm.
 */
using System.ComponentModel;
using names = UI.Common;
using VdcDAL;
using VdcCommon.VdcAction;
using System;
using Unity;

namespace UI.Common
{
    public class ClusterPolicyModel : EntityModel
    {
        public UICommand EditCommand { get; private set; }
        public Model Window { get; protected set; }

        /// <summary>
        /// These are per-algorithm caches. Each stays null until SaveDefaultValues fills it or
        /// SelectionAlgorithmChanged first fetches a default from DataProvider, so switching away
        /// from an algorithm and back restores its earlier numbers.
        /// </summary>
        int? lowLimitPowerSaving;
        int? highLimitPowerSaving;
        int? highLimitEvenlyDistributed;

        bool hasOverCommitLowLevel;
        public VDSGroup Entity
        {
            // The as cast yields null when the base entity is not a VDSGroup, and OnEntityChanged
            // treats that the same as having no entity.
            get { return base.Entity as VDSGroup; }
            set { base.Entity = value; }
        }

        public FieldModel OverCommitTime { get; set; }
        public bool HasOverCommitLowLevel
        {
            get { return hasOverCommitLowLevel; }
            set
            {
                if (hasOverCommitLowLevel != value)
                {
                    hasOverCommitLowLevel = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasOverCommitLowLevel"));
                }
            }
        }

        public bool hasOverCommitHighLevel;
        public bool HasOverCommitHighLevel
        {
            get { return hasOverCommitHighLevel; }
            set
            {
                if (hasOverCommitHighLevel != value)
                {
                    hasOverCommitHighLevel = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HasOverCommitHighLevel"));
                }
            }
        }

        VdsSelectionAlgorithm selectionAlgorithm;
        public VdsSelectionAlgorithm SelectionAlgorithm
        {
            get { return selectionAlgorithm; }
            set
            {
                if (selectionAlgorithm != value)
                {
                    selectionAlgorithm = value;
                    SelectionAlgorithmChanged();
                    OnPropertyChanged(new PropertyChangedEventArgs("SelectionAlgorithm"));
                }
            }
        }

        int overCommitLowLevel;
        public int OverCommitLowLevel
        {
            get { return overCommitLowLevel; }
            set
            {
                if (overCommitLowLevel != value)
                {
                    overCommitLowLevel = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("OverCommitLowLevel"));
                }
            }
        }

        int overCommitHighLevel;
        public int OverCommitHighLevel
        {
            get { return overCommitHighLevel; }
            set
            {
                if (overCommitHighLevel != value)
                {
                    overCommitHighLevel = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("OverCommitHighLevel"));
                }
            }
        }

        /// <summary>
        /// Caches the current levels as the values to restore for the current algorithm; under None
        /// nothing is stored. Edit calls this right after loading the entity's levels, and levels
        /// typed later are not cached by this class.
        /// </summary>
        public void SaveDefaultValues()
        {
            if (SelectionAlgorithm == VdsSelectionAlgorithm.EvenlyDistribute)
                highLimitEvenlyDistributed = OverCommitHighLevel;
            else if (SelectionAlgorithm == VdsSelectionAlgorithm.PowerSave)
            {
                lowLimitPowerSaving = OverCommitLowLevel;
                highLimitPowerSaving = OverCommitHighLevel;
            }
        }

        public ClusterPolicyModel(IUnityContainer container) : base(container)
        {
            Title = "Policy";
            EditCommand = new UICommand(Edit);

            // This must exist before SelectionAlgorithmChanged runs below, because that method
            // sets its availability.
            OverCommitTime = new FieldModel();

            // The setter has not run yet, so this call brings field availability and levels in
            // line with the initial algorithm.
            SelectionAlgorithmChanged();
        }

        void Edit()
        {
            ClusterPolicyModel editModel = Container.Resolve<ClusterPolicyModel>();
            Window = editModel;
            editModel.Title = "Edit Policy";
            // When the algorithm differs from the new model's, this runs
            // SelectionAlgorithmChanged, which fills the levels from the cache or DataProvider;
            // the next lines then overwrite them with the entity's values. For example, a
            // PowerSave cluster with low 20 and high 75 shows 20 and 75, and switching to
            // EvenlyDistribute and back shows 20 and 75 again.
            editModel.SelectionAlgorithm = Entity.selection_algorithm;
            editModel.OverCommitTime.Value = Entity.cpu_over_commit_duration_minutes;
            editModel.OverCommitLowLevel = Entity.low_utilization;
            editModel.OverCommitHighLevel = Entity.high_utilization;
            editModel.SaveDefaultValues();

            WindowDecorator.SetIsOpen(editModel, true);
            WindowDecorator.SetCommands(editModel, new UICommand[]
            {
                new UICommand(OnSave) {Title = "OK", IsDefault = true},
                new UICommand(Cancel) {Title = "Cancel", IsCancel = true,}
            });
        }

        void OnSave()
        {
            // This runs on the parent model; Window holds the edit instance that Edit created.
            ClusterPolicyModel editModel = (ClusterPolicyModel)Window;
            if (!editModel.Validate())
                return;

            VDSGroup vdsGroup = (VDSGroup)((ICloneable)Entity).Clone();
            vdsGroup.selection_algorithm = editModel.SelectionAlgorithm;
            // The duration is copied only when the field applies, so under None the clone keeps
            // the old duration. When the field applies, Validate has already required an integer
            // from 1 to 100, which int.Parse reads through the value's string form.
            if (editModel.OverCommitTime.IsAvailable)
                vdsGroup.cpu_over_commit_duration_minutes = int.Parse(editModel.OverCommitTime.Value.ToString());
            vdsGroup.low_utilization = editModel.OverCommitLowLevel;
            vdsGroup.high_utilization = editModel.OverCommitHighLevel;

            VdcActionType actionType = VdcActionType.UpdateVdsGroup;
            VdcReturnValueBase retVal = VdcFrontend.Frontend.RunAction(actionType, new VdsGroupOperationParameters(vdsGroup));
            // A null result or a failed action leaves the window open with the user's input.
            if (retVal != null && retVal.Succeeded)
                Cancel();
        }

        internal bool Validate()
        {
            // Resetting to true clears any reasons left from an earlier attempt, so only this pass
            // decides the result.
            OverCommitTime.IsValueValid = true;
            // Accept runs validators only while the field is available, so under None validation
            // passes whatever the value.
            OverCommitTime.Accept(new NotEmptyValidator());
            OverCommitTime.Accept(new IntegerValidator { Minimum = 1, Maximum = 100 });

            return OverCommitTime.IsValueValid;
        }

        void Cancel()
        {
            if (Window != null)
            {
                WindowDecorator.SetIsOpen(Window, false);
                Window = null;
            }
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();

            // UpdateProperties reads Entity without a null check, so it is skipped when there is
            // no entity; Edit is still disabled below.
            if (Entity != null)
                UpdateProperties();
            UpdateActionAvailability();
        }

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);

            if (e.PropertyName == "selection_algorithm")
                UpdateProperties();
        }

        private void UpdateActionAvailability()
        {
            EditCommand.IsExecutionAllowed = Entity != null;
        }

        /// <summary>
        /// This drives the displayed state from the entity rather than from SelectionAlgorithm. The
        /// low level shows only for PowerSave, and the high level and the duration show for any
        /// algorithm except None.
        /// </summary>
        private void UpdateProperties()
        {
            OverCommitTime.IsAvailable = Entity.selection_algorithm != VdsSelectionAlgorithm.None;
            OverCommitTime.IsChangeAllowed = OverCommitTime.IsAvailable;

            HasOverCommitLowLevel = Entity.selection_algorithm == VdsSelectionAlgorithm.PowerSave;
            HasOverCommitHighLevel = Entity.selection_algorithm != VdsSelectionAlgorithm.None;
        }

        private void SelectionAlgorithmChanged()
        {
            // The switch below sets this flag again for each algorithm it handles, so this line
            // decides it only for any other value.
            HasOverCommitLowLevel = SelectionAlgorithm != VdsSelectionAlgorithm.EvenlyDistribute;
            switch (SelectionAlgorithm)
            {
                case VdsSelectionAlgorithm.None:
                    // Making the field unavailable also turns off IsChangeAllowed inside
                    // FieldModel. The levels are zeroed, so saving under None stores 0 and 0.
                    OverCommitTime.IsAvailable = false;
                    HasOverCommitLowLevel = false;
                    HasOverCommitHighLevel = false;
                    OverCommitLowLevel = 0;
                    OverCommitHighLevel = 0;
                    break;

                case VdsSelectionAlgorithm.EvenlyDistribute:
                    OverCommitTime.IsAvailable = true;
                    // This is set explicitly because making the field available again does not
                    // restore IsChangeAllowed after a switch to None turned it off.
                    OverCommitTime.IsChangeAllowed = true;
                    HasOverCommitLowLevel = false;
                    HasOverCommitHighLevel = true;
                    OverCommitLowLevel = 0;
                    if (highLimitEvenlyDistributed == null)
                        highLimitEvenlyDistributed = DataProvider.GetHighUtilizationForEvenDistribution();
                    OverCommitHighLevel = (int)highLimitEvenlyDistributed;
                    break;

                case VdsSelectionAlgorithm.PowerSave:
                    OverCommitTime.IsAvailable = true;
                    OverCommitTime.IsChangeAllowed = true;
                    HasOverCommitLowLevel = true;
                    HasOverCommitHighLevel = true;
                    if (lowLimitPowerSaving == null)
                        lowLimitPowerSaving = DataProvider.GetLowUtilizationForPowerSave();
                    OverCommitLowLevel = (int)lowLimitPowerSaving;
                    if (highLimitPowerSaving == null)
                        highLimitPowerSaving = DataProvider.GetHighUtilizationForPowerSave();
                    OverCommitHighLevel = (int)highLimitPowerSaving;
                    break;
            }
        }
    }
}
