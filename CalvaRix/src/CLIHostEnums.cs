/*
 * Declares two plain enumerations, one for host selection strategies and one for host kinds, each
 * member taking the default zero-based value.
 */
using VdcDAL;
using VdcCommon;
using VdcFrontend;
using System.ServiceModel;
using VdcCommon.VdcAction;

namespace CalvaRix
{
    public enum HostSelectionAlgorithm
    {
        None,
        EvenlyDistribute,
        PowerSave,
    }

    public enum HostType
    {
        RHEL,
        PowerClient,
        RHEV_H
    }
}
