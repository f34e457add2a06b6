namespace org.belraro.engine.ui.uicompat
{
    /// <summary>
    /// A collection that raises CollectionChangedEvent when it changes.
    /// </summary>
    public interface IProvideCollectionChangedEvent
    {
        Event CollectionChangedEvent { get; }
    }
}
