/*
 * Two enums for a virtual machine view: its running or connection state, and its guest operating
 * system type.
 */
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Brironor.WebControls
{
    public enum VmViewState
    {
        NotRunning,
        Connected,
        Running,
        RunningWithoutProtocols,
        PoweringUp,
        Paused,
        Suspended,
        NotAvailable,
        PoweringDown,
    }

    public enum VmViewMachineType
    {
        /// <summary>
        /// First member, so it has value 0 and is the default of an uninitialized field.
        /// </summary>
        UNASSIGNED,
        WINDOWS_XP,
        WINDOWS_2000,
        WINDOWS_2003,
        WINDOWS_2008,
        WINDOWS_7,
        RHEL3,
        RHEL4,
        RHEL5,
        LINUX,
        OTHER

    }
}
