/*
 * Looks up one disk image by id through DbFacade and places the lookup result directly in the
 * query return value, with no extra checks.
 */
using VdcCommon.VdcQueries;
using VdcDAL.DbBroker;

namespace VdcBLL
{
    class GetImageByImageIdQuery : QueriesCommandBase
    {
        internal GetImageByImageIdQuery(GetImageByImageIdParameters parameters)
            : base(parameters)
        {
        }
        private GetImageByImageIdParameters GetParameters
        {
            get { return Parameters as GetImageByImageIdParameters; }
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = DbFacade.Instance.GetImageByImageId(GetParameters.ImageId);
        }

    }
}
