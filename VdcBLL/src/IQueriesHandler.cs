namespace VdcBLL
{
    /// <summary>
    /// The queries handler the backend keeps (Backend.InitHandlers, HandlersFactory.createQueriesHandler).
    /// Written for the build: no file declared it; QueriesHandler implements it and no member is called on it.
    /// </summary>
    internal interface IQueriesHandler
    {
    }
}
