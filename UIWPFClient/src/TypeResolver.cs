using Unity;

namespace UI.WPFClient
{
    /// <summary>
    /// The application's container for the views that resolve through TypeResolver.Instance
    /// (written: no file declared it). Shell hands its container over through
    /// ModelToViewConverter.Container.
    /// </summary>
    public static class TypeResolver
    {
        public static IUnityContainer Instance { get; set; }
    }
}
