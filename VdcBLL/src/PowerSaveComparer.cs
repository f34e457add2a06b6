/*
 * Ranks hosts for power saving. x is better only when it runs no VMs while y runs some. When both
 * run VMs, the base projected-load comparison decides. Every other case, including unknown counts,
 * returns false.
 */
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{    
    internal class PowerSaveComparer : EvenlyDistributeComparer
    {
        internal override bool IsBetter(VDS x, VDS y, VM vm)
        {
            if ((!x.vm_count.HasValue) ||
                (!y.vm_count.HasValue))
            {
                return false;
            }

            bool res = false;

            if ((x.vm_count == 0) && (y.vm_count == 0))
            {
                res = false;
            }
            else if (x.vm_count == 0)
            {
                res = true;       
            }
            else if (y.vm_count != 0)
            {
                return base.IsBetter(x, y, vm);
            }
            
            return res;
        }        
    }
		
}
