/*
 * Build steps for OVF reference, network, disk and virtual-system sections; no call order is
 * enforced.
 */
namespace VdcCommon.Ovf
{
    public interface IOvfBuilder
    {
        void BuildReference();
        void BuildNetwork();
        void BuildDisk();
        void BuildVirtualSystem();
    }
}
