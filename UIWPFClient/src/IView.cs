namespace UI.WPFClient
{
    /// <summary>
    /// A view that shows one model (written: ViewBase implements it; no file declared it).
    /// </summary>
    public interface IView
    {
        object Model { get; set; }
    }
}
