/*
 * Detail model whose only own behaviour is titling itself "General" for the user view.
 */
using VdcCommon.VdcAction;
using VdcCommon.VdcQueries;
using VdcDAL;
using VdcFrontend;
using Unity;

namespace UI.Common
{
    public class UserGeneralModel : EntityModel
    {
        public UserGeneralModel(IUnityContainer container) : base(container)
        {
            Title = "General";
        }        
    }
}
