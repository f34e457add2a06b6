/*
 * Bit values for when an action is available; Both combines SingleSelection and MultipleSelection
 * (0x2 | 0x4 = 0x6).
 */
using System;
using System.Web;

namespace Brironor.WebControls
{
    [Serializable]
    public enum ActionAvailability
    {
        Always = 0x1,
        SingleSelection = 0x2,
        MultipleSelection = 0x4,
        Both = 0x6
    }
}
