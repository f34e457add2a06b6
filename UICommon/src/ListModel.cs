using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using Unity;

namespace UI.Common
{
    /// <summary>
    /// ListModel class is one of the main abstractions in MVP pattern.
    /// Designed to model collections of business entities, ListModel allows
    /// us to define master/details master layout functionality in Views.
    /// </summary>
    public class ListModel : EntityModel
    {
        #region Events

        /// <summary>
        /// Occurs when model's selected item changes.
        /// </summary>
        public event EventHandler SelectedItemChanged = (a, b) => { };
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a list of selected items in data grid, etc.
        /// </summary>
        public IList SelectedItems
        {
            get
            {
                return selectedItems;
            }

            set
            {
                if (selectedItems != value)
                {
                    // SelectedItemsChanging runs while the field still holds the old list, so
                    // handlers come off the old items before the new ones are subscribed.
                    SelectedItemsChanging(value, selectedItems);
                    selectedItems = value;
                    SelectedItemsChanged();
                    OnPropertyChanged(new PropertyChangedEventArgs("SelectedItems"));
                }
            }
        }

        /// <summary>
        /// Gets or sets selected data object, e.g. data grid's selected data item.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return selectedItem;
            }

            set
            {
                if (selectedItem != value)
                {
                    // The field is assigned before OnSelectedItemChanged, so the override and the
                    // detail models read the new selection.
                    selectedItem = value;
                    OnSelectedItemChanged();
                    SelectedItemChanged(this, EventArgs.Empty);
                    OnPropertyChanged(new PropertyChangedEventArgs("SelectedItem"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the data collection that will be displayed in View.
        /// </summary>
        public IEnumerable Items
        {
            get
            {
                return items;
            }

            set
            {
                if (items != value)
                {
                    // The collection-changed handler moves from the old collection to the new one
                    // before ItemsChanged clears the selection.
                    ItemsChanging(value, items);
                    items = value;
                    ItemsChanged();
                    OnPropertyChanged(new PropertyChangedEventArgs("Items"));
                }
            }
        }

        /// <summary>
        /// Gets a list of details models. Details models represent individual tabs in details tabcontrol in View.
        /// </summary>
        public IList<EntityModel> DetailModels
        {
            get
            {
                return detailModels;
            }

            set
            {
                if (detailModels != value)
                {
                    detailModels = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DetailModels"));
                }
            }
        }

        /// <summary>
        /// Gets or sets instance of currently active detail model.
        /// </summary>
        public EntityModel ActiveDetailModel
        {
            get
            {
                return activeDetailModel;
            }

            set
            {
                if (activeDetailModel != value)
                {
                    // The getter still returns the old model here, which lets
                    // ActiveDetailModelChanging detach it.
                    ActiveDetailModelChanging(value, ActiveDetailModel);
                    activeDetailModel = value;
                    ActiveDetailModelChanged();
                    OnPropertyChanged(new PropertyChangedEventArgs("ActiveDetailModel"));
                }
            }
        }

        #endregion

        #region Members

        IList selectedItems;

        object selectedItem;

        IEnumerable items;

        IList<EntityModel> detailModels;

        EntityModel activeDetailModel;

        bool detailModelsInitialized;
        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="ListModel" /> class, using the specified container.
        /// </summary>
        /// <param name="container">Container.</param>
        public ListModel(IUnityContainer container) 
            : base(container)
        {
        }

        /// <summary>
        /// Inits the detail models. Must be overridden in derived classes.
        /// </summary>
        protected virtual void InitDetailModels()
        {
        }

        /// <summary>
        /// Updates the availability of detail models. If custom logic is required, should be overridden in derived classes.
        /// </summary>
        protected virtual void UpdateDetailsAvailability()
        {
            // By default all detail models are available. Should be overridden in derived classes.
        }

        /// <summary>
        /// Called when active detail model is about to change.
        /// </summary>
        /// <param name="newValue">Value of active model that's about to become the new active.</param>
        /// <param name="oldValue">Previous active detail model.</param>
        void ActiveDetailModelChanging(EntityModel newValue, EntityModel oldValue)
        {
            // Clearing the old model's entity removes its subscription to the item it was showing.
            if (oldValue != null)
            {
                // Detach current model
                oldValue.Entity = null;

                // Stop current model execution
                SearchableListModel searchable = oldValue as SearchableListModel;
                if (searchable != null)
                {
                    // An outgoing searchable tab has its async query unregistered so it stops
                    // running in the background.
                    searchable.EnsureAsyncSearchStopped();
                }
            }

            // The incoming model is bound to the current selection immediately, before
            // ActiveDetailModelChanged runs.
            if (newValue != null)
            {
                // Attach new model
                newValue.Entity = SelectedItem;
            }
        }

        /// <summary>
        /// Called when selected item changed.
        /// </summary>
        protected virtual void OnSelectedItemChanged()
        {
            if (SelectedItem != null)
            {
                // Detail models are created lazily on the first non-null selection and only once
                // for the life of the list.
                if (!detailModelsInitialized)
                {
                    InitDetailModels();
                    detailModelsInitialized = true;
                }

                // Update details availability
                UpdateDetailsAvailability();

                if (DetailModels != null)
                {
                    // Set active detail model
                    // This default behavior can be overridden by more complex logic
                    if ((ActiveDetailModel != null && !AvailabilityDecorator.GetIsAvailable(ActiveDetailModel)) || ActiveDetailModel == null)
                    {
                        // FirstOrDefault gives null when no detail model is available, which
                        // leaves no active tab.
                        ActiveDetailModel = DetailModels.FirstOrDefault(AvailabilityDecorator.GetIsAvailable);
                    }
                }
            }

            // Broadcast selected item to detail models
            if (ActiveDetailModel != null)
            {
                // This runs for a null selection too, so the active tab is cleared with it. Right
                // after a tab switch, the setter has already bound the entity and this assignment
                // is a no-op.
                ActiveDetailModel.Entity = SelectedItem;
            }
        }

        /// <summary>
        /// Called when selected item changed.
        /// </summary>
        protected virtual void SelectedItemsChanged()
        {
        }

        /// <summary>
        /// Called when selected item is about to change.
        /// </summary>
        /// <param name="newValue">New selected item.</param>
        /// <param name="oldValue">Old selected item.</param>
        protected virtual void SelectedItemsChanging(IList newValue, IList oldValue)
        {
            // Remove selected items change handling
            if (oldValue != null)
            {
                // Only items implementing INotifyPropertyChanged are tracked, and only those
                // present when the list was assigned. Items added to the same list later are not
                // subscribed.
                oldValue.OfType<INotifyPropertyChanged>().Each(a => a.PropertyChanged -= new PropertyChangedEventHandler(SelectedItemPropertyChanged));
            }

            // Handle selected items change
            if (newValue != null)
            {
                newValue.OfType<INotifyPropertyChanged>().Each(a => a.PropertyChanged += new PropertyChangedEventHandler(SelectedItemPropertyChanged));
            }
        }

        /// <summary>
        /// Called when selected item has changed a property.
        /// </summary>
        /// <param name="sender">Selected item that changed a property.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void SelectedItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Called when active detail model changed.
        /// </summary>
        protected virtual void ActiveDetailModelChanged()
        {
        }

        /// <summary>
        /// Called when items collection changed.
        /// </summary>
        protected virtual void ItemsChanged()
        {            
            // Clear selections            
            this.SelectedItem = null;
            // SelectedItem is cleared before SelectedItems, so detail models are detached before
            // the multi-selection handlers are removed.
            this.SelectedItems = null;
        }        

        /// <summary>
        /// Called when items collection is about to change.
        /// </summary>
        /// <param name="newValue">New items collection.</param>
        /// <param name="oldValue">Old items collection.</param>
        protected virtual void ItemsChanging(IEnumerable newValue, IEnumerable oldValue)
        {
            // Detach notification handler
            if (oldValue is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)oldValue).CollectionChanged -= new NotifyCollectionChangedEventHandler(this.ItemsCollectionChanged);
            }

            // Attach notification handler
            if (newValue is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)newValue).CollectionChanged += new NotifyCollectionChangedEventHandler(this.ItemsCollectionChanged);
            }
        }

        /// <summary>
        /// Called when items collection has signaled a collection change.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void ItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }
        #endregion
    }
}
