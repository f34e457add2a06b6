namespace org.belraro.engine.ui.uicompat
{
    /// <summary>
    /// The definition shared by the CollectionChangedEvent of every IProvideCollectionChangedEvent.
    /// </summary>
    public static class ProvideCollectionChangedEvent
    {
        public static readonly EventDefinition Definition = new EventDefinition("CollectionChanged", typeof(IProvideCollectionChangedEvent));
    }
}
