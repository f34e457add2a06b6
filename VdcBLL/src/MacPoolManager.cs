/*
 * Keeps one process-wide pool of MAC addresses in three lists: free addresses from configured
 * ranges, allocated addresses taken from those ranges, and allocated custom addresses outside
 * them. initialize must run first. It expands MacPoolRanges into lowercase colon-separated
 * addresses, registers every VM interface address through AddMac, and only then marks the pool
 * ready; allocateNewMac and freeMac throw until this has happened. Allocating moves the first free
 * address to allocated. Freeing moves a range address back to free and just drops a custom one.
 * Every public method except IsMacInUse and availableMacsCount takes the same lock.
 */
#region Using Directives

using System;
using DbBroker = VdcDAL.DbBroker;
using System.Collections.Generic;
using System.Text;
using VdcUtils;
using VdcCommon.Errors;
using VdcDAL.DbBroker;

#endregion Using Directives

namespace VdcBLL
{
    public class MacPoolManager
    {
        /// <summary>
        /// The constructor is the default one, so the shared instance starts with empty lists and
        /// not initialized.
        /// </summary>
        static private readonly MacPoolManager _instance = new MacPoolManager();
        static public MacPoolManager Instance { get { return _instance; } }

        /// <summary>
        /// Set only at the end of initialize. AddMac does not check it, which allows initialize to
        /// register existing addresses before it is set.
        /// </summary>
        private bool mInitialized = false;

        public void initialize() {
            lock (mLocObj) {
                List<VdcDAL.VM> vms = DbBroker.DbFacade.Instance.GetAllFrom_vms();
                string ranges = Config.GetValue<string>(ConfigValues.MacPoolRanges);

                // An empty setting skips range setup and leaves no free addresses, so
                // allocateNewMac later throws MAC_POOL_NO_MACS_LEFT. Existing VM addresses are
                // still recorded, as custom.
                if (ranges != string.Empty)
                {
                    try {
                        // A VdcBLLException from initRanges is not caught here, so initialize
                        // exits without setting mInitialized. On the max-count exception, the
                        // addresses added before the limit remain free.
                        this.initRanges(ranges);
                    }
                    catch (MacPoolExceededMaxException)
                    {
                        QLogger.Instance.ErrorFormat("MAC Pool range exceeded maximum number of mac pool addressed. Please check Mac Pool configuration.");
                    }
                }
                // A VM address inside a range moves from free to allocated, and any other address
                // becomes custom. A repeated address makes AddMac return false, and that result is
                // ignored here.
                foreach (VdcDAL.VM vm in vms) {
                    List<VdcDAL.Interface> interfaces = DbBroker.DbFacade.Instance.getIterfacesByVmId(vm.vm_guid);
                    foreach (VdcDAL.Interface inter in interfaces) {
                        this.AddMac(inter.mac_addr);
                    }
                }
                this.mInitialized = true;
            }
        }

        /// <summary>
        /// Free range addresses in generation order, with freed ones appended at the end.
        /// Allocation takes the first entry.
        /// </summary>
        private List<string> mAvailableMacs = new List<string>();
        private List<string> mAllocatedMacs = new List<string>();
        /// <summary>
        /// In-use addresses that were never in the free list; freeing one does not make it
        /// allocatable.
        /// </summary>
        private List<string> mAllocatedCustomMacs = new List<string>();

        private void initRanges(string ranges) {
            // Ranges are comma-separated start-end pairs, for example
            // "00:00:00:00:00:01-00:00:00:00:00:0a". A part without exactly one dash, or one that
            // initRange rejects, is logged and skipped, and the other ranges still load.
            string[] splitted = ranges.Split(',');
            foreach (string range in splitted) {
                string[] start_end = range.Split('-');
                if (start_end.Length == 2) {
                    if (!initRange(start_end[0] , start_end[1])) {
                        QLogger.Instance.ErrorFormat("Failed to initialize Mac Pool range. Please fix Mac Pool range: {0}", range);
                    }
                }
                else
                {
                    QLogger.Instance.ErrorFormat("Failed to initialize Mac Pool range. Please fix Mac Pool range: {0}", range);
                }
            }
            // Fails only when every range produced nothing; a partly bad setting still succeeds.
            if (this.mAvailableMacs.Count == 0) {
                throw new VdcBLLException(VdcBllErrors.MAC_POOL_INITIALIZATION_FAILED);
            }
        }

        private object mLocObj = new object();

        /// <summary>
        /// Concatenates the colon-separated octets into one hex string, left-padding
        /// single-character octets with 0; for example, " 0:1a:4a" gives "001a4a". An octet longer
        /// than two characters yields null, and an empty octet adds nothing. Hex digits are not
        /// checked here.
        /// </summary>
        private string ParseRangePart(string start) {
            StringBuilder startSb = new StringBuilder();
            string[] splitStart = start.Split(':');
            foreach (string part in splitStart) {

                string trim = part.Trim();
                if (trim.Length == 1)
                {
                    startSb.Append('0');
                }
                else if (trim.Length > 2)
                {
                    return null;
                }
                startSb.Append(trim);
            }
            return startSb.ToString();
        }

        private bool initRange(string start, string end) {
            string realstart= this.ParseRangePart(start);
            string realend= this.ParseRangePart(end);
            if (realend == null || realstart == null) {
                return false;
            }
            // Only hex digits are accepted by the parse, so "0g:00" gives a false return here.
            long lstart;
            long lend;
            if (!long.TryParse(realstart, System.Globalization.NumberStyles.HexNumber, null, out lstart) ||
                !long.TryParse(realend, System.Globalization.NumberStyles.HexNumber, null, out lend)) {
                return false;
            }

            // A reversed range such as "…:0a-…:01" is rejected.
            if (lstart > lend) {
                return false;
            }

            // Each value is written as lowercase hex, padded to 12 digits and cut into six
            // colon-separated pairs; for example, 0x1a4a160151 gives "001a4a160151", which gives
            // "00:1a:4a:16:01:51". A value needing more than 12 digits ends the range with false,
            // but the addresses already added stay.
            for (long index = lstart ; index <= lend; index++) {
                string hex = index.ToString("x");
                if (hex.Length > 12) {
                    return false;
                }
                if (hex.Length < 12) {
                    hex = hex.PadLeft(12, '0');
                }

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hex.Length; i+=2) {
                    sb.Append(hex.Substring(i, 2));
                    sb.Append(":");
                }
                hex = sb.ToString();
                hex = hex.Substring(0, hex.Length - 1);

                // Overlapping ranges do not create duplicate entries.
                if (!this.mAvailableMacs.Contains(hex)) {
                    this.mAvailableMacs.Add(hex);
                }

                // The check runs after each address is added and counts addresses from all ranges
                // so far. The exception therefore fires as the list reaches one past
                // MaxMacsCountInPool.
                if (this.mAvailableMacs.Count > (int)Config.GetValue<int>(ConfigValues.MaxMacsCountInPool)) {
                    throw new MacPoolExceededMaxException();
                }
            }
            return true;
        }

        /// <summary>
        /// Allocates a new mac List.
        /// </summary>
        /// <param name="mac"></param>
        public void allocateNewMac(out string mac)
        {
            // Throws when the pool is not initialized or has no free address; the out value is set
            // inside the lock and logged after it.
            QLogger.Instance.Debug("MacPoolManager::allocateNewMac entered");

            lock (mLocObj)
            {
                if (!mInitialized)
                {
                    throw new VdcBLLException(VdcBllErrors.MAC_POOL_NOT_INITIALIZED);
                }
                if (this.mAvailableMacs.Count == 0)
                {
                    throw new VdcBLLException(VdcBllErrors.MAC_POOL_NO_MACS_LEFT);
                }

                // The first element of the list is the one handed out, the same entry as
                // mAvailableMacs[0].
                IEnumerator<string> temp = this.mAvailableMacs.GetEnumerator();
                temp.MoveNext();

                mac = temp.Current;
                CommitNewMac(mac);
            }
            QLogger.Instance.DebugFormat("MacPoolManager::allocateNewMac allocated mac = '{0}", mac);
        }

        /// <summary>
        /// Callers hold mLocObj. Returns false, after writing a MAC_POOL_REACHED_MAXIMUM_CAPACITY
        /// audit entry, when this took the last free address. allocateNewMac ignores this result,
        /// while AddMac returns it.
        /// </summary>
        private bool CommitNewMac(string mac)
        {
            this.mAvailableMacs.Remove(mac);
            this.mAllocatedMacs.Add(mac);

            if (this.mAvailableMacs.Count == 0)
            {
                VdcDAL.DbBroker.AuditLogHandling.AuditLogableBase tempVar = new VdcDAL.DbBroker.AuditLogHandling.AuditLogableBase();
                VdcDAL.DbBroker.AuditLogHandling.AuditLogDirector.log(tempVar, VdcDAL.AuditLogType.MAC_POOL_REACHED_MAXIMUM_CAPACITY);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read without the lock, so the value may be stale while another thread allocates.
        /// </summary>
        public int availableMacsCount
        {
            get { return this.mAvailableMacs.Count; }
        }

        public void freeMac(string mac) {
            QLogger.Instance.DebugFormat("MacPoolManager::freeMac(mac = '{0}') - entered", mac);
            
            lock (mLocObj)
            {
                
                if (!mInitialized)
                {
                    throw new VdcBLLException(VdcBllErrors.MAC_POOL_NOT_INITIALIZED);
                }
                    

                // An address in neither list, for example one freed twice, is ignored without
                // error.
                if (this.mAllocatedCustomMacs.Contains(mac))
                {
                    // If this is a custom mac, we don't add it to the regular pool
                    this.mAllocatedCustomMacs.Remove(mac);
                }
                else if (this.mAllocatedMacs.Contains(mac)) {
                    this.mAllocatedMacs.Remove(mac);
                    this.mAvailableMacs.Add(mac);
                }
            }
        }

        /// <summary>
        /// Records an address that is already in use. It returns false if the address was already
        /// recorded or was the last free range address. A free range address moves to allocated,
        /// and any other address becomes custom. For example, with free = [a, b], AddMac(a) gives
        /// true, AddMac(a) again gives false, and AddMac(z) gives true with z custom. Matching is
        /// exact string equality, so input must be in the lowercase colon form.
        /// </summary>
        public bool AddMac(string mac)
        {
            bool retVal = true;
            lock (mLocObj)
            {
                if (this.mAllocatedMacs.Contains(mac))
                {
                    retVal = false;
                }
                else if (this.mAvailableMacs.Contains(mac))
                {
                    retVal = CommitNewMac(mac);
                }
                else if (this.mAllocatedCustomMacs.Contains(mac))
                {
                    retVal = false;
                }
                else
                {
                    this.mAllocatedCustomMacs.Add(mac);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Takes no lock, and an address that is free in a range counts as not in use.
        /// </summary>
        public bool IsMacInUse(string mac)
        {
            return this.mAllocatedMacs.Contains(mac) || this.mAllocatedCustomMacs.Contains(mac);
        }
    }
}
