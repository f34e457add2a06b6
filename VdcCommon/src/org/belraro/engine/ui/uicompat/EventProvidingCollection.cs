using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace org.belraro.engine.ui.uicompat {

    /// <summary>
    ///  This specialized collection provides a CollectionChangedEvent, which conveniently allows for
    /// multiple EventSubscribers to monitor this collection for changes. The event is raised
    /// whenever the underlying ObservableCollection reports a change.
    /// </summary>
    /// <typeparam name="T">The type of the elements in the collection.</typeparam>
    public class EventProvidingCollection<T> : ObservableCollection<T>, IProvideCollectionChangedEvent {

        /// <summary>
        ///  The CollectionChanged event facility purpose built for this class instance.
        /// </summary>
        /// <seealso cref="IProvideCollectionChangedEvent"/>
        public Event CollectionChangedEvent { get; private set; }

        /// <summary>
        /// Default constructor for the EventProvidingCollection. Initializes the
        /// CollectionChangedEvent with the ProvideCollectionChangedEvent definition.
        /// </summary>
        public EventProvidingCollection() {
            // Each collection gets its own Event, so subscribers see only this instance's changes.
            CollectionChangedEvent = new Event(ProvideCollectionChangedEvent.Definition);
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            // Raised after the base call, so handlers of the standard CollectionChanged event have
            // already run, and the collection already holds the change, when these subscribers are
            // notified.
            CollectionChangedEvent.raise(this, e);
        }
    }
}
