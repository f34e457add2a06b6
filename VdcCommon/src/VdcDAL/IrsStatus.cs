/*
 * Holds one status snapshot: cluster membership and state, per-node statuses keyed by name, disk
 * totals, CPU, memory and I/O figures, and per-interface network statistics in the nested
 * NetworkStats class. Callers fill in the values through plain get/set members, and the
 * constructor only sets starting values. ToString appends one line per cluster node to the
 * ObjectDescriptor description.
 */
using System;
using System.Collections.Generic;
using VdcUtils;

namespace VdcDAL
{
    [Serializable]
    public class IrsStatus
    {
        private bool mHasCluster = false;

        public bool HasCluster
        {
            get { return mHasCluster; }
            set { mHasCluster = value; }
        }

        private IrsCluStstus mClusterStatus;
        public IrsCluStstus ClusterStatus
        {
            get { return mClusterStatus; }
            set { mClusterStatus = value; }
        }

        /// <summary>
        /// The reference is readonly but the dictionary is not: nodes can be added and removed in
        /// place, but the dictionary itself cannot be replaced.
        /// </summary>
        public readonly Dictionary<String, IrsNodeStatus> ClusterNodes = new Dictionary<String, IrsNodeStatus>();

        private int mDiskTotal;

        public int DiskTotal
        {
            get { return mDiskTotal; }
            set { mDiskTotal = value; }
        }

        private int mDiskFree;

        public int DiskFree
        {
            get { return mDiskFree; }
            set { mDiskFree = value; }
        }

        private Decimal? mCpuSys;

        public Decimal? cpuSys
        {
            get { return mCpuSys; }
            set { mCpuSys = value; }
        }

        private Decimal? mCpuUser;

        public Decimal? cpuUser
        {
            get { return mCpuUser; }
            set { mCpuUser = value; }
        }

        private Int32? mMemUsed;

        public Int32? memUsed
        {
            get { return mMemUsed; }
            set { mMemUsed = value; }
        }

        private Int32? mReadRate;

        public Int32? readRate
        {
            get { return mReadRate; }
            set { mReadRate = value; }
        }

        private Int32? mWriteRate;

        public Int32? writeRate
        {
            get { return mWriteRate; }
            set { mWriteRate = value; }
        }

        /// <summary>
        /// A public mutable field created for each instance, so each status starts with its own
        /// empty list.
        /// </summary>
        public List<NetworkStats> Nics = new List<NetworkStats>();

        private Int32? mDiskUtil;

        public Int32? diskUtil
        {
            get { return mDiskUtil; }
            set { mDiskUtil = value; }
        }

        private decimal? rxRate;

        public decimal? RxRate
        {
            get { return rxRate; }
            set { rxRate = value; }
        }

        private decimal? txRate;

        public decimal? TxRate
        {
            get { return txRate; }
            set { txRate = value; }
        }

        /// <summary>
        /// Starts the cluster as Inactive and the disk, CPU, memory, rate and utilization figures
        /// at 0. RxRate and TxRate are not set here and remain null.
        /// </summary>
        public IrsStatus()
        {
            mClusterStatus = IrsCluStstus.Inactive;
            mDiskTotal = 0;
            mDiskFree = 0;
            mCpuSys = 0;
            mCpuUser = 0;
            mMemUsed = 0;
            mReadRate = 0;
            mWriteRate = 0;
            mDiskUtil = 0;
        }

        /// <summary>
        /// Nested and marked Serializable like its parent, so the Nics list can be serialized
        /// together with the status.
        /// </summary>
        [Serializable]
        public class NetworkStats
        {
            private int? ifSpeed;

            public int? IfSpeed
            {
                get { return ifSpeed; }
                set { ifSpeed = value; }
            }

            private String ifName;

            public String IfName
            {
                get { return ifName; }
                set { ifName = value; }
            }

            private decimal? rxRate;

            public decimal? RxRate
            {
                get { return rxRate; }
                set { rxRate = value; }
            }

            private decimal? rxDropped;

            public decimal? RxDropped
            {
                get { return rxDropped; }
                set { rxDropped = value; }
            }

            private decimal? txRate;

            public decimal? TxRate
            {
                get { return txRate; }
                set { txRate = value; }
            }

            private decimal? txDropped;

            public decimal? TxDropped
            {
                get { return txDropped; }
                set { txDropped = value; }
            }

            /// <summary>
            /// Every numeric field starts at 0 and the name at String.Empty rather than null, so a
            /// fresh entry reads as an unnamed interface with all-zero figures.
            /// </summary>
            public NetworkStats()
            {
                ifSpeed = 0;
                ifName = String.Empty;
                rxRate = 0;
                rxDropped = 0;
                txRate = 0;
                txDropped = 0;
            }
        }

        public override string ToString()
        {
            string res = ObjectDescriptor.ToString(this);
            // Each node adds its name, nine spaces, its status and a newline; for example, node
            // "n1" whose status formats as "Up" adds "n1         Up\n". The status text is
            // whatever String.Format produces for the IrsNodeStatus value.
            foreach (String node in this.ClusterNodes.Keys)
            {
                res += String.Format("{0}         {1}\n", node, ClusterNodes[node]);
            }
            return res;
        }
    }
}
