namespace org.belraro.engine.ui.uicompat
{
    /// <summary>
    /// An object that raises PropertyChangedEvent when one of its properties changes.
    /// </summary>
    public interface IProvidePropertyChangedEvent
    {
        Event PropertyChangedEvent { get; }
    }
}
