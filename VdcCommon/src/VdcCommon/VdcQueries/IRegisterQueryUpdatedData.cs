namespace VdcCommon.VdcQueries
{
    /// <summary>
    /// Marks what a registered query hands back to the client when its result changes: a single
    /// queryable entity, or a ListIVdcQueryableUpdatedData with the added, removed and updated ones.
    /// </summary>
    public interface IRegisterQueryUpdatedData
    {
    }
}
