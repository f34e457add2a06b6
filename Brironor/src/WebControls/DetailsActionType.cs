/*
 * Serializable kind of details action: a general action or a drill-down.
 */
using System;
using System.Web;

namespace Brironor.WebControls
{
    [Serializable]
    public enum DetailsActionType
    {
        General,
        DrillDown
    }
}
