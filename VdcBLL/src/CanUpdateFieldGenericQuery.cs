/*
 * Answers whether a named field may be updated in a given status by passing the container, field
 * name and status from the parameters to ObjectIdentityChecker.CanUpdateField and returning its
 * result.
 */
using VdcCommon.VdcQueries;
using VdcUtils;

namespace VdcBLL
{
    internal class CanUpdateFieldGenericQuery : QueriesCommandBase
    {
        internal CanUpdateFieldGenericQuery(CanUpdateFieldGenericParameters parameters): base(parameters)
		{
		}

        private CanUpdateFieldGenericParameters _params
        {
            get
            {
                return Parameters as CanUpdateFieldGenericParameters;
            }
        }

        protected override void ExecuteQueryCommand()
        {
            QueryReturnValue.ReturnValue = ObjectIdentityChecker.CanUpdateField(_params.FieldContainer, _params.FieldName, _params.Status);                       
        }
    }
}
