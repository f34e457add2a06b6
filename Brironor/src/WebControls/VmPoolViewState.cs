/*
 * View states of a virtual machine pool: none available, some available, or one allocated.
 */
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Brironor.WebControls
{
    public enum VmPoolViewState
    {
        NoAvailableVms,
        AvailableVms,
        AllocatedVm
    }
}
