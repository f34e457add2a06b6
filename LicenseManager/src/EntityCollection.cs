/*
 * Collects distinct entities and counts them by product type. For servers the count is the sum of
 * every stored host's CPU sockets, skipping hosts with no socket value. For any other type it is
 * the number of stored entities.
 */
using System.Collections.Generic;
using VdcDAL;
using LicenseCOMInstaller;

namespace LicenseManager
{
    /// <summary>
    /// A class that holds unique entities.
    /// </summary>
    public class EntityCollection : HashSet<object>, ICountable
    {
        public int Count(ProductType type)
        {       
            int count = 0;
            switch(type)
            {
                case ProductType.Server:
                    foreach(object obj in this)
                    {
                        var vds = (VDS)obj;
                        if(vds.cpu_sockets != null)
                            count += (int)vds.cpu_sockets;
                    }
                    break;
                default:
                    count = base.Count;
                    break;
            }
            return count;
        }
    }
}
