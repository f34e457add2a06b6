using System;
using System.ComponentModel;
using Unity;

namespace UI.Common
{
    /// <summary>
    /// EntityModel class is one of the main abstractions in MVP pattern.
    /// Designed to model single entities, EntityModel objects should be connected to Views,
    /// allowing them to define and maintain entity's data and all business logic connected to it .
    /// </summary>
    public class EntityModel : Model
    {
        #region Events

        /// <summary>
        /// Occurs when model's entity changes.
        /// </summary>
        public event EventHandler EntityChanged = (a, b) => { };
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets IUnityContainer.
        /// </summary>
        protected IUnityContainer Container { get; private set; }

        /// <summary>
        /// Gets or sets entity. It's the core of the model, so everything in EntityModel depends on it.
        /// </summary>
        public object Entity
        {
            get
            {
                return entity;
            }

            set
            {
                // Entity is typed object, so != compares references. A boxed value such as a
                // KeyValuePair counts as a change on every assignment.
                if (entity != value)
                {
                    // EntityChanging must run while the field still holds the old entity, so the
                    // handler comes off the old one before the new one takes its place.
                    EntityChanging(value, entity);
                    entity = value;
                    // The override hook runs before external EntityChanged subscribers and the
                    // PropertyChanged notification. Derived state is therefore updated by the time
                    // listeners react.
                    OnEntityChanged();
                    EntityChanged(this, EventArgs.Empty);
                    OnPropertyChanged(new PropertyChangedEventArgs("Entity"));
                }
            }
        }

        #endregion

        #region Members

        object entity;
        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityModel" /> class, using specified container.
        /// </summary>
        /// <param name="container">Container.</param>
        public EntityModel(IUnityContainer container)
        {
            this.Container = container;
        }

        /// <summary>
        /// Called when entity is about to change.
        /// </summary>
        /// <param name="newValue">New entity.</param>
        /// <param name="oldValue">Old entity.</param>
        protected virtual void EntityChanging(object newValue, object oldValue)
        {
            // Detach previous entity
            INotifyPropertyChanged oldEntityChangeNotifier = oldValue as INotifyPropertyChanged;
            // Entities that do not implement INotifyPropertyChanged are held without a
            // subscription, and null on either side is skipped.
            if (oldEntityChangeNotifier != null)
                oldEntityChangeNotifier.PropertyChanged -= new PropertyChangedEventHandler(EntityPropertyChanged);

            // Attach new entity
            INotifyPropertyChanged newEntityChangeNotifier = newValue as INotifyPropertyChanged;
            // While attached, a property change on the entity reaches EntityPropertyChanged
            // through this subscription.
            if (newEntityChangeNotifier != null)
                newEntityChangeNotifier.PropertyChanged += new PropertyChangedEventHandler(EntityPropertyChanged);
        }

        /// <summary>
        /// Called when entity has changed.
        /// </summary>
        protected virtual void OnEntityChanged()
        {
        }

        /// <summary>
        /// Called when entity has signaled a property change.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void EntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        #endregion
    }
}
