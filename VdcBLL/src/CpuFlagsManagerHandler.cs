/*
 * Keeps one CPU model catalogue per supported cluster version and answers which catalogued model a
 * host's comma-separated flag string matches or fits. InitDictionaries must run first. It reads
 * the supported versions from configuration and builds a CpuFlagsManager for each one. That
 * manager parses the version's CPU list into two chains ordered by level: one for models whose
 * flags include vmx, and one for all the rest. Every handler method looks up the manager by
 * version and forwards the call to it. A version with no manager gives null, an empty list or
 * false, not an error.
 */
using System.Collections.Generic;
using System.Linq;
using VdcDAL;
using VdcUtils;

namespace VdcBLL
{
    internal static class CpuFlagsManagerHandler
    {
            /// <summary>
            /// Keyed by cluster version and filled only by InitDictionaries, so every lookup misses
            /// until that has run.
            /// </summary>
            private static Dictionary<System.Version, CpuFlagsManager> _managersDictionary = new Dictionary<System.Version,CpuFlagsManager>();

            internal static void InitDictionaries()
            {
                // Clearing first lets a repeat call rebuild from current configuration without Add
                // failing on versions already present. If a manager constructor throws, the
                // exception propagates and the dictionary keeps only the versions built before it.
                _managersDictionary.Clear();

                foreach (var ver in Config.GetValue<HashSet<System.Version>>(ConfigValues.SupportedClusterLevels))
                {
                    _managersDictionary.Add(ver, new CpuFlagsManager(ver));
                }
            }

            internal static string GetVDSVerbDataByCpuName(string name, System.Version ver)
            {
                CpuFlagsManager manager;
                // An unknown version gives null, just as an unknown CPU name does inside the
                // manager, so callers cannot tell the two cases apart.
                if (_managersDictionary.TryGetValue(ver, out manager))
                {
                    return manager.GetVDSVerbDataByCpuName(name);
                }
                return null;
            }

            internal static List<ServerCpu> AllServerCpuList(System.Version ver)
            {
                CpuFlagsManager manager;
                if (_managersDictionary.TryGetValue(ver, out manager))
                {
                    return manager.AllServerCpuList;
                }
                // A miss returns a fresh empty list, never null, so callers can iterate the result
                // without a null check.
                return new List<ServerCpu>();
            }

            internal static ServerCpu FindMaxServerCpu(string clusterCpuName, string serverFlags, System.Version ver)
            {
                CpuFlagsManager manager;
                if (_managersDictionary.TryGetValue(ver, out manager))
                {
                    return manager.FindMaxServerCpu(clusterCpuName, serverFlags);
                }
                return null;
            }

            internal static bool CheckIfServerOkForCluster(string clusterCpuName, string serverFlags, System.Version ver)
            {
                CpuFlagsManager manager;
                // Short-circuit evaluation uses the manager only when it was found, and a missing
                // version reads as false.
                return _managersDictionary.TryGetValue(ver, out manager) && manager.CheckIfServerOkForCluster(clusterCpuName, serverFlags);
            }

            internal static bool CheckIfServerAndClusterCanFit(string clusterCpuName, string serverFlags, System.Version ver)
            {
                CpuFlagsManager manager;
                return _managersDictionary.TryGetValue(ver, out manager) && manager.CheckIfServerAndClusterCanFit(clusterCpuName, serverFlags);
            }

            internal static bool CheckIfCpusSameManufacture(string cpuName1, string cpuName2, System.Version ver)
            {
                CpuFlagsManager manager;
                return _managersDictionary.TryGetValue(ver, out manager) && manager.CheckIfCpusSameManufacture(cpuName1, cpuName2);
            }

            internal static bool CheckIfCpusExist(string cpuName, System.Version ver)
            {
                CpuFlagsManager manager;
                return _managersDictionary.TryGetValue(ver, out manager) && manager.CheckIfCpusExist(cpuName);
            }

            internal static List<ServerCpu> GetAllServerCpusBelowCpu(string cpuName, System.Version ver)
            {
                CpuFlagsManager manager;
                if (_managersDictionary.TryGetValue(ver, out manager))
                {
                    return manager.GetAllServerCpusBelowCpu(cpuName);
                }
                return new List<ServerCpu>();
            }

            internal static ServerCpu FindMaxServerCpuByFlags(string flags, System.Version ver)
            {
                CpuFlagsManager manager;
                if (_managersDictionary.TryGetValue(ver, out manager))
                {
                    return manager.FindMaxServerCpuByFlags(flags);
                }
                return null;
            }

            /// <summary>
            /// Holds one version's CPU catalogue. Models with the vmx flag go into one name
            /// dictionary and level-ordered list, and every other model goes into the second pair.
            /// _allCpuList keeps every parsed model in configuration order.
            /// </summary>
            private class CpuFlagsManager
            {
                private List<ServerCpu> _intelCpuList;
                private List<ServerCpu> _amdCpuList;
                private readonly string _intelFlag = "vmx";

                internal CpuFlagsManager(System.Version ver)
                {
                    InitDictionaries(ver);
                }

            /// <summary>
            /// Parses the semicolon-separated list for this version. Each entry has the form
            /// level:name:flags:fourth-field, with the flags separated by commas. For example,
            /// 3:ModelX:vmx,sse2:data gives level 3, name ModelX and flags {vmx, sse2}. Empty
            /// entries, such as one after a trailing semicolon, are skipped.
            /// </summary>
            internal void InitDictionaries(System.Version ver)
            {
                _intelCpuByNameDictionary.Clear();
                _amdCpuByNameDictionary.Clear();
                _allCpuList.Clear();

                var cpuListString = Config.GetValue<string>(ConfigValues.ServerCPUList, ver.ToString());

                foreach (string cpuInfo in cpuListString.Split(';'))
                {
                    if (!string.IsNullOrEmpty(cpuInfo))
                    {
                        // Because the split is on ':', a fourth field that contains ':' produces
                        // more than four parts, so the entry is logged and skipped.
                        string[] cpuParams = cpuInfo.Split(':');

                        if (cpuParams.Length == 4)
                        {
                            HashSet<string> hsFlags = string.IsNullOrEmpty(cpuParams[2])
                                                         ? new HashSet<string>()
                                                         : new HashSet<string>(cpuParams[2].Split(','));
                            // int.Parse throws on a non-numeric level, which aborts the whole
                            // build.
                            ServerCpu sc = new ServerCpu(cpuParams[1], int.Parse(cpuParams[0]), hsFlags, cpuParams[3]);

                            if (sc.Flags.Contains(_intelFlag))
                            {
                                // Dictionary.Add throws if two entries in the same group share a
                                // name.
                                _intelCpuByNameDictionary.Add(sc.CpuName, sc);
                            }
                            else
                            {
                                _amdCpuByNameDictionary.Add(sc.CpuName, sc);
                            }
                            _allCpuList.Add(sc);
                        }
                        else
                        {
                            QLogger.Instance.ErrorFormat("Error getting info for CPU: {0}, not in expected format.", cpuInfo);
                        }
                    }

                }

                // OrderBy is stable, so models with equal levels keep their configuration order.
                _intelCpuList = _intelCpuByNameDictionary.Select(a => a.Value).OrderBy(a => a.Level).ToList();
                _amdCpuList = _amdCpuByNameDictionary.Select(a => a.Value).OrderBy(a => a.Level).ToList();

                // Each chain must grow strictly in flags from level to level. Otherwise the build
                // throws, and that exception also aborts the handler's InitDictionaries.
                if (!CheckIfListIsValid(_intelCpuList) || !CheckIfListIsValid(_amdCpuList))
                {
                    QLogger.Instance.Error("Error ordering Server CPU list, order is not valid!");
                    throw new System.Exception("Error ordering Server CPU list, order is not valid!");
                }
            }

            /// <summary>
            /// True when every model holds all the flags of the one before it plus at least one
            /// more. For example, {vmx,a} then {vmx,a,b} passes. {vmx,a} then {vmx,b,c} fails,
            /// because the intersection count is 1, not 2. Lists with zero or one model are valid.
            /// </summary>
            private bool CheckIfListIsValid(List<ServerCpu> list)
            {
                bool ret = true;
                for (int i = 1; i < list.Count; i++)
                {
                    if (list[i].Flags.Intersect(list[i - 1].Flags).Count() != list[i - 1].Flags.Count ||
                        list[i].Flags.Count <= list[i - 1].Flags.Count)
                    {
                        ret = false;
                        break;
                    }
                }
                return ret;
            }

            internal string GetVDSVerbDataByCpuName(string name)
            {
                string json = null;

                if (name != null)
                {
                    ServerCpu sc;
                    // Both groups are searched, so a name is found whichever chain holds it.
                    if (_intelCpuByNameDictionary.TryGetValue(name, out sc) || _amdCpuByNameDictionary.TryGetValue(name, out sc))
                    {
                        json = sc.VdsVerbData;
                    }
                }

                return json;
            }

            private Dictionary<string, ServerCpu> _intelCpuByNameDictionary = new Dictionary<string, ServerCpu>();
            private Dictionary<string, ServerCpu> _amdCpuByNameDictionary = new Dictionary<string, ServerCpu>();
            private List<ServerCpu> _allCpuList = new List<ServerCpu>();

            /// <summary>
            /// Returns the manager's own list, not a copy.
            /// </summary>
            internal List<ServerCpu> AllServerCpuList
            {
                get { return _allCpuList; }
            }

            /// <summary>
            /// Returns null when serverFlags is null or empty, or when clusterCpuName is null. An
            /// unknown cluster name falls back to the best match by flags alone. A known one starts
            /// the search at the cluster model, in the chain chosen by whether the server flags
            /// include vmx.
            /// </summary>
            internal ServerCpu FindMaxServerCpu(string clusterCpuName, string serverFlags)
            {
                ServerCpu ret = null;

                if (!string.IsNullOrEmpty(serverFlags) && clusterCpuName != null)
                {
                    ServerCpu clusterCpu;
                    if (!_intelCpuByNameDictionary.TryGetValue(clusterCpuName, out clusterCpu) &&
                        !_amdCpuByNameDictionary.TryGetValue(clusterCpuName, out clusterCpu))
                    {
                        ret = FindMaxServerCpuByFlags(serverFlags);
                    }
                    else
                    {
                        HashSet<string> hsFlags = new HashSet<string>(serverFlags.Split(','));

                        ret = hsFlags.Contains(_intelFlag) ?
                            FindServerCpuByFlags(hsFlags, clusterCpu, _intelCpuList) :
                            FindServerCpuByFlags(hsFlags, clusterCpu, _amdCpuList);
                    }
                }

                return ret;
            }

            /// <summary>
            /// If the server covers the cluster model, the search climbs the chain while each next
            /// model is also covered and returns the highest one reached. Otherwise it descends
            /// from the model below the cluster to the first covered one, or gives null. Example:
            /// chain [A,B,C], cluster A, server covering A and B but not C. Then i goes to 1, then
            /// 2, breaks at C, and B is returned. If clusterCpu is not in fullList, IndexOf gives
            /// -1, so the climb starts at index 0 and the descent never runs.
            /// </summary>
            private ServerCpu FindServerCpuByFlags(HashSet<string> lstFlags, ServerCpu clusterCpu, List<ServerCpu> fullList)
            {
                ServerCpu ret = null;
                int i;
                if (CheckIfFlagsContainsCpuFlags(clusterCpu, lstFlags))
                {
                    for (i = fullList.IndexOf(clusterCpu) + 1; i < fullList.Count; i++)
                    {
                        if (!CheckIfFlagsContainsCpuFlags(fullList[i], lstFlags))
                        {
                            break;
                        }
                    }
                    // The loop either breaks at the first uncovered model or runs past the end, so
                    // i - 1 is the last covered one, if there is any.
                    if (i > 0)
                    {
                        ret = fullList[i - 1];
                    }

                }
                else //bring server below cluster
                {
                    for (i = fullList.IndexOf(clusterCpu) - 1; i >= 0; i--)
                    {
                        if (CheckIfFlagsContainsCpuFlags(fullList[i], lstFlags))
                        {
                            break;
                        }
                    }
                    if (i >= 0)
                    {
                        ret = fullList[i];
                    }

                }
                return ret;
            }

            /// <summary>
            /// False for a null or unknown cluster name. Otherwise true only when the server flags
            /// hold every flag of the cluster model. Null or empty flags become an empty set, which
            /// passes only a model with no flags.
            /// </summary>
            internal bool CheckIfServerOkForCluster(string clusterCpuName, string serverFlags)
            {
                bool ret = false;
                HashSet<string> hsFlags = string.IsNullOrEmpty(serverFlags) ? new HashSet<string>() : new HashSet<string>(serverFlags.Split(','));

                if (clusterCpuName != null)
                {
                    ServerCpu clusterCpu;
                    if (_intelCpuByNameDictionary.TryGetValue(clusterCpuName, out clusterCpu) ||
                        _amdCpuByNameDictionary.TryGetValue(clusterCpuName, out clusterCpu))
                    {
                        ret = CheckIfFlagsContainsCpuFlags(clusterCpu, hsFlags);
                    }
                }

                return ret;
            }

            /// <summary>
            /// Subset test: it counts the model's flags that also appear on the server, and a count
            /// equal to the model's total means none is missing.
            /// </summary>
            private bool CheckIfFlagsContainsCpuFlags(ServerCpu clusterCpu, HashSet<string> lstServerflags)
            {
                return clusterCpu.Flags.Intersect(lstServerflags).Count() == clusterCpu.Flags.Count;
            }

            /// <summary>
            /// A null cluster name gives false. Null or empty server flags give true before the
            /// name is checked at all. Otherwise the vmx flag picks the group, and the result is
            /// whether the cluster name belongs to that group.
            /// </summary>
            internal bool CheckIfServerAndClusterCanFit(string clusterCpuName, string serverFlags)
            {
                if (clusterCpuName == null)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(serverFlags))
                {
                    return true;
                }

                HashSet<string> hsFlags = new HashSet<string>(serverFlags.Split(','));

                return hsFlags.Contains(_intelFlag) ? _intelCpuByNameDictionary.ContainsKey(clusterCpuName) : _amdCpuByNameDictionary.ContainsKey(clusterCpuName);
            }

            /// <summary>
            /// The first name's group decides where the second name is looked up. A first name
            /// found in neither group is handled like the non-vmx group, so it matches any non-vmx
            /// second name.
            /// </summary>
            internal bool CheckIfCpusSameManufacture(string cpuName1, string cpuName2)
            {
                bool ret = false;

                if (cpuName1 != null && cpuName2 != null)
                {
                    if (_intelCpuByNameDictionary.ContainsKey(cpuName1))
                    {
                        ret = _intelCpuByNameDictionary.ContainsKey(cpuName2);
                    }
                    else
                    {
                        ret = _amdCpuByNameDictionary.ContainsKey(cpuName2);
                    }
                }

                return ret;
            }

            internal bool CheckIfCpusExist(string cpuName)
            {
                return cpuName != null &&
                       (_intelCpuByNameDictionary.ContainsKey(cpuName) || _amdCpuByNameDictionary.ContainsKey(cpuName));
            }

            /// <summary>
            /// Returns the named model plus every lower model in its chain, as a new list. For
            /// example, the third model of a chain yields the first three. A null or unknown name
            /// gives an empty list.
            /// </summary>
            internal List<ServerCpu> GetAllServerCpusBelowCpu(string cpuName)
            {
                List<ServerCpu> lstRetCpus = new List<ServerCpu>();

                if (cpuName != null)
                {
                    ServerCpu sc;
                    if (_intelCpuByNameDictionary.TryGetValue(cpuName, out sc))
                    {
                        lstRetCpus = _intelCpuList.Take(_intelCpuList.IndexOf(sc) + 1).ToList();
                    }
                    else if (_amdCpuByNameDictionary.TryGetValue(cpuName, out sc))
                    {
                        lstRetCpus = _amdCpuList.Take(_amdCpuList.IndexOf(sc) + 1).ToList();
                    }
                }

                return lstRetCpus;
            }

            /// <summary>
            /// Find the server CPU by flags.
            /// No exact match is required and server CPU is searched from higher to lower
            /// </summary>
            /// <param name="flags">Cpu flags</param>
            /// <returns>Found server CPU or null if not found</returns>
            internal ServerCpu FindMaxServerCpuByFlags(string flags)
            {
                ServerCpu ret = null;
                HashSet<string> lstFlags = string.IsNullOrEmpty(flags) ? new HashSet<string>() : new HashSet<string>(flags.Split(','));

                // Null or empty flags yield an empty set and are routed to the non-vmx chain,
                // where only a model with no flags can match. Scanning from the highest level
                // down, the first covered model is the highest one the flags support.
                if (lstFlags.Contains(_intelFlag))
                {
                    for (int i = _intelCpuList.Count - 1; i >= 0; i--)
                    {
                        if (CheckIfFlagsContainsCpuFlags(_intelCpuList[i], lstFlags))
                        {
                            ret = _intelCpuList[i];
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = _amdCpuList.Count - 1; i >= 0; i--)
                    {
                        if (CheckIfFlagsContainsCpuFlags(_amdCpuList[i], lstFlags))
                        {
                            ret = _amdCpuList[i];
                            break;
                        }
                    }
                }

                return ret;
            }
        }
    }
}
