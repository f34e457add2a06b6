using System;
using System.Collections.Generic;
using System.Linq;
using static CalvaRix.Infrastructure.Providers;

namespace CalvaRix
{    
    /// <summary>
    /// Read-only view over a server status object; values are exposed as received, with no
    /// conversion.
    /// </summary>
    public class CLIStorageStatistics : CLIStorage
	{
        private VdcDAL.IrsStatus m_IRSStatus;
        /// <summary>
        /// Constructor for CLIStorageStatistics
        /// </summary>
        /// <param name="a_IrsStatus">The IrsStatus object received from the server</param>
        public CLIStorageStatistics (VdcDAL.IrsStatus a_IrsStatus)
        {
            // The status object is kept by reference, so every getter reads its current values.
            m_IRSStatus = a_IrsStatus;
        }

        /// <summary>
        /// The System Cpu Usage
        /// </summary>
        /// 
        public decimal cpuSys
        {
            // The nullable statistics below use Value, so reading one the server left unset throws
            // InvalidOperationException.
            get { return m_IRSStatus.cpuSys.Value;}
        }

        /// <summary>
        /// The User Cpu Usage
        /// </summary>
        public decimal cpuUser
        {
            get { return m_IRSStatus.cpuUser.Value; }
        }

        /// <summary>
        /// The disk free capacity in GB
        /// </summary>
        public int diskFree
        {
            get { return m_IRSStatus.DiskFree; }
        }

        /// <summary>
        /// The cluster status of the VDSM server
        /// </summary>
        public string irsClusterStatus
        {
            // Returns the enum or value's ToString form rather than a translated name.
            get { return m_IRSStatus.ClusterStatus.ToString(); }
        }

        /// <summary>
        /// The disk total capacity in GB
        /// </summary>
        public int totalDisk
        {
            get { return m_IRSStatus.DiskTotal; }
        }

        /// <summary>
        /// The disk utilization in %
        /// </summary>
        public int diskUtil
        {
            get { return m_IRSStatus.diskUtil.Value; }
        }

        /// <summary>
        /// Does the VDSM have a cluster?
        /// </summary>
        public bool hasCluster
        {
            get { return m_IRSStatus.HasCluster; }
        }

        /// <summary>
        /// The memory used by the VDSM Server
        /// </summary>
        public int usedMemory
        {
            get { return m_IRSStatus.memUsed.Value; }
        }


        /// <summary>
        /// The disk read rate
        /// </summary>
        public int readRate
        {
            get { return m_IRSStatus.readRate.Value; }
        }

        /// <summary>
        /// The network Rx rate
        /// </summary>        
        public decimal RxRate
        {
            get { return m_IRSStatus.RxRate.Value; }
        }

        /// <summary>
        /// The network Tx rate
        /// </summary>
        public decimal TxRate
        {
            get { return m_IRSStatus.TxRate.Value; }
        }

        /// <summary>
        /// The disk Write rate
        /// </summary>
        public int writeRate
        {
             get { return m_IRSStatus.writeRate.Value; }
        }

        /// <summary>
        /// NICs data of the server
        /// </summary>
        public List<VdcDAL.IrsStatus.NetworkStats> nics
        {            
            get { return m_IRSStatus.Nics; }
        }

        public Dictionary<String,VdcDAL.IrsNodeStatus> clusterNodes
        {
            get { return m_IRSStatus.ClusterNodes;}
        }
    }
}
