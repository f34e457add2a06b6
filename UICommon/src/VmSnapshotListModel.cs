/*
 * Holds the snapshot list for one VM: each disk's snapshot chain is grouped by day, and commands
 * create, preview, commit, undo and delete snapshots. Setting Entity runs UpdateData, which fills
 * data and previewingImages from DataProvider and sets the calendar markers and the previewed day.
 * UpdateItems then turns the images of the chosen Date into one SnapshotModel per snapshot id.
 * UpdateActionAvailability enables commands depending on whether any disk is previewing an image
 * and whether the VM is Down. New and Remove resolve a dialog model from the container and keep it
 * in Window, and Cancel closes it and clears Window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VdcCommon;
using VdcCommon.VdcAction;
using VdcDAL;
using VdcFrontend;
using Unity;

namespace UI.Common
{
    public class VmSnapshotListModel : ListModel
    {
        /// <summary>
        /// Calendar day whose snapshots are listed. It is compared as a full DateTime, so a time of
        /// day kept from DateTime.Now takes part in every comparison.
        /// </summary>
        private DateTime date;
        private IEnumerable apps;
        private DateTime today;
        private DateTime previewedDay;
        /// <summary>
        /// Previous entity, captured in EntityChanging; while null, UpdateData treats the load as
        /// the first one and resets Date and Today to now.
        /// </summary>
        private object oldEntity;
        private bool canSelectSnapshot;
        /// <summary>
        /// One key per calendar day (time stripped) that has at least one image past index 0 of
        /// some disk's list; each value is an EntityModel&lt;bool&gt;(true) marker.
        /// </summary>
        private IDictionary<DateTime, object> snapshotsOnCalendar;
        /// <summary>
        /// Per disk, the snapshot list from GetSnapshotList. Index 0 of each list is left out of
        /// Items, the calendar and the previewed-day search, but Undo reads it.
        /// </summary>
        private IDictionary<DiskImage, IList<DiskImage>> data;
        /// <summary>
        /// Maps each disk's image_guid to the previewing image id reported for it; any non-empty
        /// value puts the whole model in preview mode.
        /// </summary>
        private IDictionary<Guid, Guid> previewingImages;

        public UICommand NewCommand { get; private set; }
        public UICommand PreviewCommand { get; private set; }
        public UICommand CommitCommand { get; private set; }
        public UICommand UndoCommand { get; private set; }
        public UICommand RemoveCommand { get; private set; }
        public UICommand PreviousSnapshotCommand { get; private set; }
        public UICommand NextSnapshotCommand { get; private set; }

        public Model Window { get; private set; }

        /// <summary>
        /// Reads as null when the base entity is not a VM.
        /// </summary>
        new public VM Entity
        {
            get { return base.Entity as VM; }
            set { base.Entity = value; }
        }

        new public SnapshotModel SelectedItem
        {
            get { return base.SelectedItem as SnapshotModel; }
            set { base.SelectedItem = value; }
        }

        public DateTime Date
        {
            get { return date; }
            // Rebuilds Items and prev/next availability before raising the change, so listeners
            // see the new list already in place.
            set
            {
                if (date != value)
                {
                    date = value;
                    DateChanged();
                    OnPropertyChanged(new PropertyChangedEventArgs("Date"));
                }
            }
        }

        public IEnumerable Apps
        {
            get { return apps; }
            set
            {
                if (apps != value)
                {
                    apps = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Apps"));
                }
            }
        }

        public DateTime Today
        {
            get { return today; }
            set
            {
                if (today != value)
                {
                    today = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Today"));
                }
            }
        }

        public DateTime PreviewedDay
        {
            get { return previewedDay; }
            set
            {
                if (previewedDay != value)
                {
                    previewedDay = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("PreviewedDay"));
                }
            }
        }

        public bool CanSelectSnapshot
        {
            get { return canSelectSnapshot; }
            set
            {
                if (canSelectSnapshot != value)
                {
                    canSelectSnapshot = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CanSelectSnapshot"));
                }
            }
        }

        public IDictionary<DateTime, object> SnapshotsOnCalendar
        {
            get { return snapshotsOnCalendar; }
            set
            {
                if (snapshotsOnCalendar != value)
                {
                    snapshotsOnCalendar = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SnapshotsOnCalendar"));
                }
            }
        }

        /// <summary>
        /// Each command wraps a private handler below; whether it may run is set later by
        /// UpdateActionAvailability.
        /// </summary>
        public VmSnapshotListModel(IUnityContainer container) : base(container)
        {
            Title = "Snapshots";
            NewCommand = new UICommand(New);
            PreviewCommand = new UICommand(Preview);
            CommitCommand = new UICommand(Commit);
            UndoCommand = new UICommand(Undo);
            RemoveCommand = new UICommand(Remove);
            PreviousSnapshotCommand = new UICommand(PreviousSnapshot);
            NextSnapshotCommand = new UICommand(NextSnapshot);
        }

        /// <summary>
        /// Needs a selected snapshot, which the RemoveCommand rule guarantees. Confirming runs
        /// OnRemove and cancelling runs Cancel; both close this dialog.
        /// </summary>
        void Remove()
        {
            ConfirmationModel model = Container.Resolve<ConfirmationModel>();
            Window = model;
            model.Title = "Delete Snapshot";
            model.Message = String.Format("Are you sure you want to delete snapshot from {0} with description '{1}'?", SelectedItem.Date, SelectedItem.Description.Value);
            model.SetIsOpen(true);
            model.SetCommands(new[]{
                new UICommand(OnRemove){ Title = "OK", IsDefault = true },
                new UICommand(Cancel){ Title = "Cancel", IsCancel = true }
            });
        }

        /// <summary>
        /// Inside the current day's list it moves the selection one row toward index 0, which is
        /// the later time because rows are newest first. At the first row, or with nothing
        /// selected, it jumps to the latest calendar day before Date. If there is none,
        /// FirstOrDefault yields DateTime.MinValue.
        /// </summary>
        void PreviousSnapshot()
        {
            var snapshotModels = Items as List<SnapshotModel>;
            if (snapshotModels.Count > 0 && SelectedItem != null && snapshotModels[0] != SelectedItem)
            {
                SelectedItem = snapshotModels[snapshotModels.IndexOf(SelectedItem) - 1];
            }
            else
            {
                var dates = SnapshotsOnCalendar.Keys.OrderByDescending(a => a).ToList();
                Date = dates.FirstOrDefault(a => a < Date);
            }
        }

        /// <summary>
        /// Mirror of PreviousSnapshot: one row toward the end of the list, otherwise the earliest
        /// calendar day after Date, or DateTime.MinValue if there is none.
        /// </summary>
        void NextSnapshot()
        {
            var snapshotModels = Items as List<SnapshotModel>;
            if (snapshotModels.Count > 0 && SelectedItem != null && snapshotModels[snapshotModels.Count - 1] != SelectedItem)
            {
                SelectedItem = snapshotModels[snapshotModels.IndexOf(SelectedItem) + 1];
            }
            else
            {
                var dates = SnapshotsOnCalendar.Keys.OrderBy(a => a).ToList();
                Date = dates.FirstOrDefault(a => a > Date);
            }
        }

        /// <summary>
        /// Deletes the selected snapshot by merging it into its child. The first disk whose chain
        /// has the selected snapshot's image and an image whose ParentId is that image's guid sends
        /// MergeSnapshot from the source snapshot id to the child's, and the loop stops, so one
        /// action runs per removal.
        /// </summary>
        void OnRemove()
        {
            if (Entity != null)
            {
                var selectedSnapshotId = SelectedItem.SnapshotId;

                foreach (DiskImage disk in data.Keys)
                {
                    List<DiskImage> snapshots = data[disk].OrderBy(a => a.lastModified).ToList();
                    // A chain of fewer than two images cannot hold both a source and its child.
                    if (snapshots.Count < 2)
                        continue;
                    var srcSnapshot = snapshots.OrderBy(a => a.lastModified).FirstOrDefault(a => a.vm_snapshot_id == selectedSnapshotId);
                    if (srcSnapshot == null)
                        continue;
                    var dstSnapshot = snapshots.FirstOrDefault(a => a.ParentId == srcSnapshot.image_guid);
                    if (dstSnapshot == null)
                        continue;
                    Frontend.RunAction(VdcActionType.MergeSnapshot,
                                       new MergeSnapshotParamenters(srcSnapshot.vm_snapshot_id.GetValueOrDefault(),
                                                                    dstSnapshot.vm_snapshot_id.GetValueOrDefault(), Entity.vm_guid));
                    break;
                }
            }
            // Closes the confirmation dialog whether or not a merge was sent.
            Cancel();
        }

        /// <summary>
        /// Restores all snapshots to the snapshot id of index 0 in the first non-empty disk list.
        /// Nothing runs when every list is empty or that id is missing (Guid.Empty).
        /// </summary>
        void Undo()
        {
            if (Entity != null)
            {
                Guid id = Guid.Empty;
                foreach (DiskImage disk in data.Keys)
                {
                    var snapshot = data[disk].FirstOrDefault();
                    if (snapshot != null)
                    {
                        id = snapshot.vm_snapshot_id.GetValueOrDefault();
                        break;
                    }
                }
                if (id != Guid.Empty)
                {
                    Frontend.RunAction(VdcActionType.RestoreAllSnapshots, new RestoreAllSnapshotsParameters(Entity.vm_guid, id));
                }
            }
        }

        /// <summary>
        /// Keeps the previewed state. The first disk whose list contains its own previewing image
        /// gives that image's snapshot id, which goes to RestoreAllSnapshots. For example, if disk
        /// A previews image P and P belongs to snapshot S, the VM is restored to S. The indexer
        /// lookup relies on UpdateData adding a previewingImages key for every data key.
        /// </summary>
        void Commit()
        {
            if (Entity != null)
            {
                Guid id = Guid.Empty;
                foreach (DiskImage disk in data.Keys)
                {
                    var snapshots = data[disk];
                    var snapshot = snapshots.FirstOrDefault(a => a.image_guid == previewingImages[disk.image_guid]);
                    if (snapshot != null)
                    {
                        id = snapshot.vm_snapshot_id.GetValueOrDefault();
                        break;
                    }
                }
                if (id != Guid.Empty)
                {
                    Frontend.RunAction(VdcActionType.RestoreAllSnapshots, new RestoreAllSnapshotsParameters(Entity.vm_guid, id));
                }
            }
        }

        /// <summary>
        /// Previews the selected snapshot on all disks; PreviewCommand is only enabled with a
        /// selection.
        /// </summary>
        void Preview()
        {
            if (Entity != null)
            {
                Frontend.RunAction(VdcActionType.TryBackToAllSnapshotsOfVm, new TryBackToAllSnapshotsOfVmParameters(Entity.vm_guid, SelectedItem.SnapshotId));
            }
        }

        void New()
        {
            SnapshotModel model = Container.Resolve<SnapshotModel>();
            Window = model;
            model.Title = "Create Snapshot";
            // Labels are ordinal string sorts, so "Disk 10" comes before "Disk 2". OnNew parses
            // the number back with GetInternalDriveMapping.
            var disks = data.Keys.Select(a => String.Format("Disk {0}", a.internal_drive_mapping)).OrderBy(a => a).Select(a => new EntityModel(Container) {Entity = a}).ToList();
            model.Disks = disks;
            // Every disk starts selected, so OK with no changes snapshots all disks.
            disks.Each(a => a.SetIsSelected(true));
            model.SetIsOpen(true);

            // With no disks the dialog only shows a message and a Close button, so OnNew cannot be
            // reached.
            if (disks == null || disks.Count == 0)
            {
                model.SetMessage("Snapshot cannot be created since the VM has no Disks");
                model.SetHasMessage(true);
                model.SetCommands(new[]
                {
                    new UICommand(Cancel){ Title = "Close", IsDefault = true, IsCancel = true }
                });
            }
            else
            {
                model.SetCommands(new[]
                {
                    new UICommand(OnNew){ Title = "OK", IsDefault = true },
                    new UICommand(Cancel){ Title = "Cancel", IsCancel = true }
                });
            }
        }

        /// <summary>
        /// The dialog closes only when Validate passes and the action returns a result with
        /// Succeeded; on failure it stays open for another try.
        /// </summary>
        void OnNew()
        {
            if (Entity != null)
            {
                var model = Window as SnapshotModel;
                if (!model.Validate())
                    return;

                var disksToSpanot = model.Disks.Cast<EntityModel>().Where(a => a.GetIsSelected())
                        .Select(a => GetInternalDriveMapping((string)a.Entity)).ToList();
                var res = Frontend.RunAction(VdcActionType.CreateAllSnapshotsFromVm, new CreateAllSnapshotsFromVmParameters(Entity.vm_guid, (string)model.Description.Value) { DisksList = disksToSpanot });
                if (res != null && res.Succeeded)
                {
                    Cancel();
                }
            }
            else
            {
                Cancel();
            }
        }

        /// <summary>
        /// Strips the "Disk " prefix added in New, e.g. "Disk 3" becomes "3". Input without the
        /// prefix is not handled.
        /// </summary>
        private string GetInternalDriveMapping(string diskDisplayName)
        {
            return diskDisplayName.Substring("Disk ".Length);
        }

        /// <summary>
        /// Used both by the Date setter and directly by UpdateData when Date itself did not change.
        /// </summary>
        void DateChanged()
        {
            UpdateItems();
            UpdatePrevNextSnapshotAvailability();
        }

        void Cancel()
        {
            if (Window != null)
            {
                Window.SetIsOpen(false);
                Window = null;
            }
        }

        /// <summary>
        /// Runs before the base stores the new value, so oldEntity still holds the outgoing entity
        /// when UpdateData checks it.
        /// </summary>
        protected override void EntityChanging(object newValue, object oldValue)
        {
            oldEntity = oldValue;
            base.EntityChanging(newValue, oldValue);
        }

        protected override void OnEntityChanged()
        {
            base.OnEntityChanged();
            UpdateData();
            UpdateActionAvailability();
        }

        /// <summary>
        /// With no Entity, disks is empty, so the loop that reads Entity.vm_guid never runs.
        /// previewingImageId is overwritten on each pass, so after the loop it holds the last
        /// disk's value, which PreviewedDay uses.
        /// </summary>
        void UpdateData()
        {
            List<DiskImage> disks = Entity != null ? DataProvider.GetVmDiskList(Entity.vm_guid) : new List<DiskImage>();

            data = new Dictionary<DiskImage, IList<DiskImage>>();
            previewingImages = new Dictionary<Guid, Guid>();
            Guid previewingImageId = Guid.Empty;
            foreach (DiskImage disk in disks)
            {
                data.Add(disk, DataProvider.GetSnapshotList(Entity.vm_guid, disk.internal_drive_mapping, out previewingImageId));
                previewingImages.Add(disk.image_guid, previewingImageId);
            }

            // On first load, setting Date to now rebuilds items through the setter. Later loads
            // keep the user's Date and refresh explicitly.
            if (oldEntity == null)
            {
                Date = DateTime.Now;
                Today = DateTime.Now;
                oldEntity = Entity;
            }
            else
            {
                DateChanged();
            }

            // Searches only past index 0 of each list and takes the date part of the matching
            // image's lastModified. With no previewing image this is default(DateTime).
            PreviewedDay = previewingImageId == Guid.Empty ? default(DateTime)
                : Enumerable.FirstOrDefault(data.SelectMany(a => a.Value.Skip(1)), b => b.image_guid == previewingImageId).lastModified.Date;

            // Images from several disks on the same day collapse into one key. For example, two
            // disks each with an image on the same day give a single entry.
            SnapshotsOnCalendar = data.SelectMany(a => a.Value.Skip(1)).GroupBy(a => a.lastModified.Date)
                .ToDictionary(a => a.Key, a => (object)new EntityModel<bool>(true));
        }

        protected override void OnSelectedItemChanged()
        {
            base.OnSelectedItemChanged();
            UpdateActionAvailability();
            // A comma-separated app list such as "a,b" becomes {"a","b"}; no selection or no list
            // gives null.
            Apps = (SelectedItem != null && SelectedItem.Apps != null) ? SelectedItem.Apps.Split(',') : null;
        }

        protected override void SelectedItemsChanged()
        {
            base.SelectedItemsChanged();
            UpdateActionAvailability();
        }

        protected override void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.EntityPropertyChanged(sender, e);
            // A status change reloads all disk data, since preview state and the VM Down check
            // both depend on it.
            if (e.PropertyName == "status")
            {
                UpdateData();
                UpdateItems();
                UpdateActionAvailability();
            }
        }

        /// <summary>
        /// Drops index 0 of each disk's list, keeps the images from Date's calendar day with the
        /// newest time first, and groups by vm_snapshot_id, so one snapshot spanning several disks
        /// becomes one row. Date, description and apps come from the group's first image, which is
        /// its latest. A row is marked previewed, and its description gets a "(Preview Mode)"
        /// suffix, when any of its images is a previewing image.
        /// </summary>
        void UpdateItems()
        {
            if (Entity != null)
            {
                List<DiskImage> snapshots = new List<DiskImage>();
                foreach (IList<DiskImage> item in data.Values)
                {
                    var lst = item.ToList();
                    if (lst.Count > 0)
                        lst.RemoveAt(0);

                    snapshots.AddRange(lst);
                }
                var by = snapshots.Where(a => a.lastModified.Date == Date.Date).OrderByDescending(a => a.lastModified.TimeOfDay).GroupBy(a => a.vm_snapshot_id);
                Items = by.Select(a => new SnapshotModel()
                {
                    SnapshotId = a.Key.GetValueOrDefault(),
                    Date = a.First().lastModified,
                    IsPreviewed = a.Any(b => previewingImages.Any(c => b.image_guid == c.Value)),
                    Description = a.Any(b=> previewingImages.Any(c => b.image_guid == c.Value)) ? new FieldModel { Value = a.First().description + " (Preview Mode)" } : new FieldModel { Value = a.First().description },
                    ParticipantDisks = a.Select(b => b.internal_drive_mapping).Distinct().OrderBy(b=>b).Separate(',', b => b),
                    Apps = a.First().appList,
                }).ToList();
            }
            else
            {
                Items = null;
            }
        }

        /// <summary>
        /// canAllowAction also holds with no Entity. Commit and Undo need preview mode. Preview,
        /// New and Remove need it off, and Preview and Remove also need a selection. Snapshot
        /// selection is blocked during preview.
        /// </summary>
        void UpdateActionAvailability()
        {
            bool isPreviewed = previewingImages.Any(a => a.Value != Guid.Empty);
            bool canAllowAction = (Entity == null || Entity.status == VMStatus.Down);
            PreviewCommand.IsExecutionAllowed = (!isPreviewed && SelectedItem != null) && canAllowAction;
            CanSelectSnapshot = (!isPreviewed);
            NewCommand.IsExecutionAllowed = (!isPreviewed) && canAllowAction;
            CommitCommand.IsExecutionAllowed = (isPreviewed) && canAllowAction;
            UndoCommand.IsExecutionAllowed = (isPreviewed) && canAllowAction;
            RemoveCommand.IsExecutionAllowed = (!isPreviewed && SelectedItem != null) && canAllowAction;

            UpdatePrevNextSnapshotAvailability();
        }

        /// <summary>
        /// A direction is enabled when the selection can move inside the day's list, or when the
        /// calendar holds a day before (or after) Date. Today's midnight key is earlier than a Date
        /// that still carries the current time, so it counts as a previous day.
        /// </summary>
        private void UpdatePrevNextSnapshotAvailability()
        {
            if (Items == null)
            {
                PreviousSnapshotCommand.IsExecutionAllowed = false;
                NextSnapshotCommand.IsExecutionAllowed = false;
                return;
            }

            var snapshotModels = Items as List<SnapshotModel>;
            if (snapshotModels.Count > 0 && SelectedItem != null && snapshotModels[0] != SelectedItem)
            {
                PreviousSnapshotCommand.IsExecutionAllowed = true;
            }
            else
            {
                PreviousSnapshotCommand.IsExecutionAllowed = SnapshotsOnCalendar != null && SnapshotsOnCalendar.Count > 0
                                                          ? SnapshotsOnCalendar.Min(a => a.Key) < Date
                                                          : false;
            }

            if (snapshotModels.Count > 0 && SelectedItem != null && snapshotModels[snapshotModels.Count - 1] != SelectedItem)
            {
                NextSnapshotCommand.IsExecutionAllowed = true;
            }
            else
            {
                NextSnapshotCommand.IsExecutionAllowed = SnapshotsOnCalendar != null && SnapshotsOnCalendar.Count > 0
                                                          ? SnapshotsOnCalendar.Max(a => a.Key) > Date
                                                          : false;
            }
        }
    }
}
