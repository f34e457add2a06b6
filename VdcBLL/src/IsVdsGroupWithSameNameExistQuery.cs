/*
 * Answers whether a host group with the given name already exists: true when the lookup by name
 * returns a group, and false when it returns null.
 */
namespace VdcBLL
{
    internal class IsVdsGroupWithSameNameExistQuery : QueriesCommandBase
    {
        internal IsVdsGroupWithSameNameExistQuery(VdcCommon.VdcQueries.IsVdsGroupWithSameNameExistParameters parameters)
            : base(parameters)
        {
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = VdcDAL.DbBroker.DbFacade.Instance.GetVdsGroupByGroupName(((VdcCommon.VdcQueries.IsVdsGroupWithSameNameExistParameters)(Parameters)).Name)
                != null ? true : false;
        }
    }
}
