// Stand-in for the hypervisor host agent: the host's state kept in memory (VMs, networks, storage
// connections, pools, domains, images and volumes, volume groups, VM OVFs, tasks) and one handler per
// verb, looked up by the method name of the call. Each reply is a struct with "status" {code, message}
// and the member the broker reads; a refused request answers a non-zero code, as a host would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using CookComputing.XmlRpc;

namespace HostAgent
{
    public class HostState
    {
        // return codes (the numbers the broker maps to its errors)
        private const int Done = 0;
        private const int NoVM = 1;
        private const int Exist = 4;
        private const int MigrationFailed = 12;
        private const int VolumeDoesNotExist = 201;
        private const int StoragePoolUnknown = 309;
        private const int StoragePoolAlreadyExists = 316;
        private const int StorageDomainDoesNotExist = 358;
        private const int StorageDomainAlreadyExists = 365;
        private const int StorageDomainAlreadyAttached = 380;
        private const int UnknownTask = 401;
        private const int VolumeGroupDoesNotExist = 506;
        private const int InvalidPhysDev = 606;

        private const long GB = 1024L * 1024 * 1024;

        private static readonly string[] StorageTypes = { "UNKNOWN", "NFS", "FCP", "ISCSI", "ALL" };
        private static readonly string[] DomainClasses = { "Master", "Data", "Iso", "Backup", "Unknown" };

        private readonly object _sync = new object();
        private readonly Dictionary<string, Func<object[], XmlRpcStruct>> _handlers = new Dictionary<string, Func<object[], XmlRpcStruct>>();
        private readonly DateTime _started = DateTime.UtcNow;

        private readonly Dictionary<string, XmlRpcStruct> _vms = new Dictionary<string, XmlRpcStruct>();
        private readonly XmlRpcStruct _networks = new XmlRpcStruct();
        private readonly XmlRpcStruct _vlans = new XmlRpcStruct();
        private readonly XmlRpcStruct _bondings = new XmlRpcStruct();
        private bool _netConfigDirty;
        private readonly Dictionary<string, XmlRpcStruct> _connections = new Dictionary<string, XmlRpcStruct>();
        private readonly Dictionary<string, XmlRpcStruct> _pools = new Dictionary<string, XmlRpcStruct>();
        private readonly Dictionary<string, XmlRpcStruct> _domains = new Dictionary<string, XmlRpcStruct>();
        // domain id -> image id -> volume id -> volume info
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, XmlRpcStruct>>> _images =
            new Dictionary<string, Dictionary<string, Dictionary<string, XmlRpcStruct>>>();
        private readonly Dictionary<string, XmlRpcStruct> _vgs = new Dictionary<string, XmlRpcStruct>();
        // pool or domain id -> vm id -> ovf
        private readonly Dictionary<string, Dictionary<string, string>> _ovfs = new Dictionary<string, Dictionary<string, string>>();
        private readonly Dictionary<string, XmlRpcStruct> _tasks = new Dictionary<string, XmlRpcStruct>();
        // A pool's metadata lives on its master domain, which every host of the pool reaches: here a file
        // per pool (its domains, one a line) in a folder the agents of this machine share, written by the
        // agent that holds the pool and read by another agent told to connect to it.
        private static readonly string PoolFolder = Path.Combine(Path.GetTempPath(), "hostagent-pools");
        private readonly Dictionary<string, string> _published = new Dictionary<string, string>();
        private string _fencePower = "on";
        private int _maxHosts = 250;

        public HostState() : this(null)
        {
        }

        /// <summary>
        /// A host as its installation leaves it: with a management bridge (when named) on eth0, and the
        /// free bonds bond0..bond4 a host offers for bonding its NICs.
        /// </summary>
        public HostState(string managementBridge)
        {
            for (int i = 0; i < 5; i++)
            {
                XmlRpcStruct bond = new XmlRpcStruct();
                bond["slaves"] = new string[0];
                bond["addr"] = "";
                bond["netmask"] = "";
                _bondings["bond" + i] = bond;
            }
            if (!string.IsNullOrEmpty(managementBridge))
            {
                XmlRpcStruct cfg = new XmlRpcStruct();
                cfg["IPADDR"] = "127.0.0.1";
                cfg["NETMASK"] = "255.0.0.0";
                AddNetwork(managementBridge, null, null, new[] { "eth0" }, cfg);
                _netConfigDirty = false;
            }

            // host and VMs
            On("create", Create);
            On("destroy", a => Done_(RemoveVm(S(a, 0)), "Machine destroyed"));
            On("shutdown", Shutdown);
            // This answers success and changes nothing, where a real host agent powers its host
            // off.
            On("shutdownHost", a => Ok("Host shutting down"));
            On("pause", a => VmReply(S(a, 0), "Paused"));
            On("hibernate", a => StatusOf(SetVm(S(a, 0), "Saving State", vm => vm[VdsKeys.HiberVolHandle] = S(a, 1)), "Hibernation process starting"));
            On("reset", a => VmReply(S(a, 0), null));
            On("cont", a => VmReply(S(a, 0), "Up"));
            On("list", a => Reply("vmList", _vms.Values.Select(Copy).ToArray()));
            On("getVdsCapabilities", a => Reply("info", Capabilities()));
            On("getVdsStats", a => Reply("info", Stats()));
            On("desktopLogin", a => StatusOf(SetVm(S(a, 0), null, vm => vm["username"] = S(a, 2)), "Login sent"));
            On("desktopLogoff", a => StatusOf(SetVm(S(a, 0), null, vm => vm.Remove("username")), "Logoff sent"));
            On("desktopLock", a => StatusOf(SetVm(S(a, 0), null, null), "Lock sent"));
            On("getVmStats", a => _vms.ContainsKey(S(a, 0)) ? Reply("statsList", new[] { VmStats(_vms[S(a, 0)]) }) : Error(NoVM, "Virtual machine does not exist"));
            On("getAllVmStats", a => Reply("statsList", _vms.Values.Select(VmStats).ToArray()));
            On("migrate", Migrate);
            On("migrationCreate", MigrationCreate);
            On("changeCD", a => VmReply(S(a, 0), null, vm => vm["cdrom"] = S(a, 1)));
            On("changeFloppy", a => VmReply(S(a, 0), null, vm => vm["floppy"] = S(a, 1)));
            On("heartBeat", a => Ok("Done"));
            On("monitorCommand", a => StatusOf(SetVm(S(a, 0), null, null), "Done"));
            On("sendHcCmdToDesktop", a => StatusOf(SetVm(S(a, 0), null, null), "Done"));
            On("setVmTicket", a => StatusOf(SetVm(S(a, 0), null, vm => vm["ticket"] = S(a, 1)), "Done"));
            On("startSpice", a => Ok("Done"));
            On("addNetwork", a => AddNetwork(S(a, 0), S(a, 1), S(a, 2), Strings(a[3]), a.Length > 4 ? a[4] as XmlRpcStruct : null));
            On("delNetwork", a => DelNetwork(S(a, 0)));
            On("editNetwork", a => EditNetwork(a));
            On("setSafeNetworkConfig", a => { _netConfigDirty = false; return Ok("Done"); });
            On("fenceNode", FenceNode);

            // storage connections, domains and pools
            On("connectStorageServer", a => StorageServer(a, true));
            On("validateStorageServerConnection", a => StorageServer(a, null));
            On("disconnectStorageServer", a => StorageServer(a, false));
            On("getStorageConnectionsList", a => Reply("serverList", _connections.Values.Select(Copy).ToArray()));
            On("validateStorageDomain", a => Domain(S(a, 0)) == null ? NoDomain(S(a, 0)) : Ok("Done"));
            On("createStorageDomain", CreateStorageDomain);
            On("formatStorageDomain", a => Domain(S(a, 0)) == null ? NoDomain(S(a, 0)) : Ok(RemoveDomain(S(a, 0))));
            On("connectStoragePool", ConnectStoragePool);
            // a pool this host destroyed (the last master deactivated) or never joined: it is disconnected already
            On("disconnectStoragePool", a => Pool(S(a, 0)) == null ? Ok("Done") : Ok(Set(Pool(S(a, 0)), "connected", false)));
            On("createStoragePool", CreateStoragePool);
            On("reconstructMaster", ReconstructMaster);
            On("getStorageDomainStats", a => Domain(S(a, 0)) == null ? NoDomain(S(a, 0)) : Reply("stats", DomainStats(S(a, 0))));
            On("getStorageDomainInfo", a => Domain(S(a, 0)) == null ? NoDomain(S(a, 0)) : Reply("info", DomainInfo(S(a, 0))));
            On("getStorageDomainsList", GetStorageDomainsList);
            On("getIsoList", a => Reply("isolist", DomainFiles(S(a, 0), ".iso")));
            On("getFloppyList", a => Reply("isolist", DomainFiles(S(a, 0), ".vfd")));
            On("activateStorageDomain", a => PoolDomain(a, (p, d) => { d["status"] = "Active"; return Reply("storageStatus", "Active"); }));
            On("deactivateStorageDomain", a => PoolDomain(a, (p, d) => { d["status"] = "Attached"; return Ok("Done"); }));
            On("detachStorageDomain", a => PoolDomain(a, (p, d) => Ok(Detach(p, d))));
            On("forcedDetachStorageDomain", a => PoolDomain(a, (p, d) => Ok(Detach(p, d))));
            On("attachStorageDomain", AttachStorageDomain);
            On("setStorageDomainDescription", a => Domain(S(a, 0)) == null ? NoDomain(S(a, 0)) : Ok(Set(Domain(S(a, 0)), "name", S(a, 1))));
            On("extendStorageDomain", a => Domain(S(a, 0)) == null ? NoDomain(S(a, 0)) : Extend(Domain(S(a, 0)), Strings(a[2])));
            On("setStoragePoolDescription", a => Pool(S(a, 0)) == null ? NoPool(S(a, 0)) : Ok(Set(Pool(S(a, 0)), "name", S(a, 1))));
            On("getStoragePoolInfo", GetStoragePoolInfo);
            On("destroyStoragePool", DestroyStoragePool);
            On("setMaxHosts", a => { _maxHosts = (int)a[0]; return Ok("Done"); });

            // volume groups and devices
            On("createVG", CreateVG);
            On("removeVG", a => _vgs.Remove(S(a, 0)) ? Ok("Done") : Error(VolumeGroupDoesNotExist, "Volume Group does not exist: " + S(a, 0)));
            On("getVGList", a => Reply("vglist", _vgs.Values.Select(Copy).ToArray()));
            On("getVGInfo", a => _vgs.ContainsKey(S(a, 0)) ? Reply("info", Copy(_vgs[S(a, 0)])) : Error(VolumeGroupDoesNotExist, "Volume Group does not exist: " + S(a, 0)));
            On("getDeviceList", a => Reply("devList", Devices().ToArray()));
            On("getDeviceInfo", DeviceInfo);
            // This always gives an empty list, whatever portal is named, where a real agent asks
            // that iSCSI portal for the targets it offers.
            On("discoverSendTargets", a => Reply("targets", new string[0]));
            // There are never any iSCSI sessions here, because connecting a storage server logs in
            // to nothing.
            On("getSessionList", a => Reply("sessions", new XmlRpcStruct[0]));

            // SPM
            On("spmStart", SpmStart);
            On("spmStop", a => Pool(S(a, 0)) == null ? NoPool(S(a, 0)) : Ok(Set(Pool(S(a, 0)), "spmStatus", "UNINITIALIZED")));
            On("getSpmStatus", GetSpmStatus);
            On("fenceSpmStorage", a => Pool(S(a, 0)) == null ? NoPool(S(a, 0)) : Ok("Done"));
            On("refreshStoragePool", a => Pool(S(a, 0)) == null ? NoPool(S(a, 0)) : Ok(Set(Pool(S(a, 0)), "master_ver", a[2])));

            // tasks
            On("getTaskStatus", a => _tasks.ContainsKey(S(a, 0)) ? Reply("taskStatus", TaskStatus(_tasks[S(a, 0)])) : NoTask(S(a, 0)));
            On("getAllTasksStatuses", a => Reply("allTasksStatus", ById(_tasks, TaskStatus)));
            On("getTaskInfo", a => _tasks.ContainsKey(S(a, 0)) ? Reply("TaskInfo", TaskInfo(_tasks[S(a, 0)])) : NoTask(S(a, 0)));
            On("getAllTasksInfo", a => Reply("allTasksInfo", ById(_tasks, TaskInfo)));
            On("stopTask", a => EndTask(S(a, 0), "aborting", "failure", "Task stopped"));
            On("clearTask", a => _tasks.Remove(S(a, 0)) ? Ok("Task cleared") : NoTask(S(a, 0)));
            On("revertTask", a => EndTask(S(a, 0), "finished", "cleanSuccess", "Task reverted"));

            // images and volumes
            On("createVolume", CreateVolume);
            On("copyImage", CopyImage);
            On("setVolumeDescription", a => OnVolume(S(a, 0), S(a, 2), S(a, 3), v => v["description"] = S(a, 4)));
            On("setVolumeLegality", a => OnVolume(S(a, 0), S(a, 2), S(a, 3), v => v["legality"] = S(a, 4)));
            On("mergeSnapshots", MergeSnapshots);
            On("deleteVolume", DeleteVolume);
            On("getVolumesList", a => Reply("uuidlist", Image(S(a, 0), S(a, 2)).Keys.ToArray()));
            On("getVolumeInfo", a => Volume(S(a, 0), S(a, 2), S(a, 3)) == null ? NoVolume(S(a, 3)) : Reply("info", VolumeInfo(S(a, 0), S(a, 2), S(a, 3))));
            On("extendVolume", a => OnVolume(S(a, 0), S(a, 2), S(a, 3), v => v["capacity"] = ((long)(int)a[4] * 1024 * 1024).ToString()));
            On("deleteImage", a => DeleteImage(S(a, 0), S(a, 1), S(a, 2)));
            On("moveImage", a => MoveImage(S(a, 0), S(a, 1), S(a, 2), S(a, 3), (int)a[5]));
            On("moveMultipleImages", MoveMultipleImages);
            On("getImageDomainsList", a => Reply("domainslist", _images.Where(d => d.Value.ContainsKey(S(a, 1))).Select(d => d.Key).ToArray()));
            On("getStats", a => Reply("stats", IrsStats()));

            // VM metadata (OVF) on the pool or an export domain, import and export
            On("updateVM", UpdateVm);
            On("removeVM", RemoveVmMeta);
            On("getVmsInfo", GetVmsInfo);
            On("getVmsList", a => Reply("vmlist", Ovfs(Scope(S(a, 0), S(a, 1))).Keys.ToArray()));
            On("exportCandidate", a => Task("exportCandidate"));
            On("getImportCandidates", a => Reply("vmlist", new string[0]));
            On("getImportCandidatesInfo", a => Reply("vmlist", new XmlRpcStruct()));
            On("getCandidateInfo", a => Error(NoVM, "Candidate does not exist: " + S(a, 0)));
            On("importCandidate", a => Task("importCandidate"));
        }

        public XmlRpcStruct Dispatch(string method, object[] args)
        {
            Func<object[], XmlRpcStruct> handler;
            if (!_handlers.TryGetValue(method, out handler))
            {
                throw new FaultException(1, "method \"" + method + "\" is not supported");
            }
            lock (_sync)
            {
                try
                {
                    XmlRpcStruct reply = handler(args);
                    Publish();
                    return reply;
                }
                catch (Exception ex) when (ex is IndexOutOfRangeException || ex is InvalidCastException || ex is NullReferenceException || ex is ArgumentNullException)
                {
                    throw new FaultException(1, "bad arguments for " + method + ": " + ex.Message);
                }
            }
        }

        private void On(string method, Func<object[], XmlRpcStruct> handler)
        {
            _handlers[method] = handler;
        }

        #region replies

        private static XmlRpcStruct Status(int code, string message)
        {
            XmlRpcStruct s = new XmlRpcStruct();
            s["code"] = code;
            s["message"] = message;
            return s;
        }

        private static XmlRpcStruct Ok(object message)
        {
            XmlRpcStruct r = new XmlRpcStruct();
            r["status"] = Status(Done, message as string ?? "Done");
            return r;
        }

        private static XmlRpcStruct Error(int code, string message)
        {
            XmlRpcStruct r = new XmlRpcStruct();
            r["status"] = Status(code, message);
            return r;
        }

        private static XmlRpcStruct Reply(string member, object value)
        {
            XmlRpcStruct r = Ok("Done");
            r[member] = value;
            return r;
        }

        private static XmlRpcStruct Done_(bool ok, string message)
        {
            return ok ? Ok(message) : Error(NoVM, "Virtual machine does not exist");
        }

        private static XmlRpcStruct StatusOf(XmlRpcStruct vm, string message)
        {
            return vm != null ? Ok(message) : Error(NoVM, "Virtual machine does not exist");
        }

        private static XmlRpcStruct NoDomain(string id)
        {
            return Error(StorageDomainDoesNotExist, "Storage domain does not exist: " + id);
        }

        private static XmlRpcStruct NoPool(string id)
        {
            return Error(StoragePoolUnknown, "Unknown pool id, pool not connected: " + id);
        }

        private static XmlRpcStruct NoTask(string id)
        {
            return Error(UnknownTask, "Task id unknown: " + id);
        }

        private static XmlRpcStruct NoVolume(string id)
        {
            return Error(VolumeDoesNotExist, "Volume does not exist: " + id);
        }

        private static string S(object[] a, int i)
        {
            return a[i] == null ? null : a[i].ToString();
        }

        private static string S(XmlRpcStruct s, string key)
        {
            return s[key] == null ? null : s[key].ToString();
        }

        private static string[] Strings(object value)
        {
            IEnumerable list = value as IEnumerable;
            return list == null || value is string ? new string[0] : list.Cast<object>().Select(o => o.ToString()).ToArray();
        }

        private static XmlRpcStruct Copy(XmlRpcStruct s)
        {
            XmlRpcStruct c = new XmlRpcStruct();
            foreach (DictionaryEntry e in s)
            {
                c[e.Key] = e.Value;
            }
            return c;
        }

        private static string Set(XmlRpcStruct s, string key, object value)
        {
            s[key] = value;
            return "Done";
        }

        private static XmlRpcStruct ById(Dictionary<string, XmlRpcStruct> items, Func<XmlRpcStruct, XmlRpcStruct> view)
        {
            XmlRpcStruct r = new XmlRpcStruct();
            foreach (KeyValuePair<string, XmlRpcStruct> kv in items)
            {
                r[kv.Key] = view(kv.Value);
            }
            return r;
        }

        #endregion

        #region VMs

        private XmlRpcStruct Create(object[] a)
        {
            XmlRpcStruct info = (XmlRpcStruct)a[0];
            string vmId = S(info, VdsKeys.VmId);
            if (_vms.ContainsKey(vmId))
            {
                return Error(Exist, "Virtual machine already exists");
            }
            XmlRpcStruct vm = Copy(info);
            vm[VdsKeys.Status] = "WaitForLaunch";
            // No guest process is started, so this pid is only a number: 4000 plus the count of
            // VMs, for example 4002 when two VMs are already held.
            vm["pid"] = (4000 + _vms.Count).ToString();
            vm[VdsKeys.DisplayPort] = (5900 + NextDisplay()).ToString();
            if (info.ContainsKey("display"))
            {
                vm["displayType"] = S(info, "display");
            }
            vm["startTime"] = DateTime.UtcNow;
            XmlRpcStruct reply = Reply("vmList", Copy(vm));
            // from now on the host reports it running
            vm[VdsKeys.Status] = info.ContainsKey("launchPaused") && S(info, "launchPaused") == "true" ? "Paused" : "Up";
            _vms[vmId] = vm;
            return reply;
        }

        private int NextDisplay()
        {
            int n = 0;
            while (_vms.Values.Any(v => S(v, VdsKeys.DisplayPort) == (5900 + n).ToString()))
            {
                n++;
            }
            return n;
        }

        private bool RemoveVm(string vmId)
        {
            return _vms.Remove(vmId);
        }

        /// <summary>
        /// The VM goes to the agent at dst ("host:port") with what this host holds of it. Taken there, this
        /// host reports it no more; refused or not reached, it runs on here and the call fails.
        /// </summary>
        private XmlRpcStruct Migrate(object[] a)
        {
            string vmId = S((XmlRpcStruct)a[0], "vmId"), dst = S((XmlRpcStruct)a[0], "dst");
            if (vmId == null || !_vms.ContainsKey(vmId))
            {
                return Error(NoVM, "Virtual machine does not exist");
            }
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "text/xml";
                    // Only the VM's record is posted to the other agent, with no memory or disk
                    // state, where a real migration copies the running guest before the source
                    // lets it go.
                    string reply = client.UploadString("http://" + dst + "/", XmlRpcSerializer.SerializeRequest("migrationCreate", new object[] { _vms[vmId] }));
                    XmlRpcStruct status = (XmlRpcStruct)((XmlRpcStruct)XmlRpcSerializer.ParseResponse(reply, typeof(XmlRpcStruct)))["status"];
                    if ((int)status["code"] != Done)
                    {
                        return Error(MigrationFailed, "Fatal error during migration: " + status["message"]);
                    }
                }
            }
            catch (Exception ex) when (ex is WebException || ex is XmlRpcException)
            {
                return Error(MigrationFailed, "Fatal error during migration: " + ex.Message);
            }
            _vms.Remove(vmId);
            return Ok("Migration done");
        }

        /// <summary>A VM another agent hands over (migrate): reported arriving, then running.</summary>
        private XmlRpcStruct MigrationCreate(object[] a)
        {
            XmlRpcStruct vm = Copy((XmlRpcStruct)a[0]);
            string vmId = S(vm, VdsKeys.VmId);
            if (_vms.ContainsKey(vmId))
            {
                return Error(Exist, "Virtual machine already exists");
            }
            vm[VdsKeys.Status] = "Migration Destination";
            vm["pid"] = (4000 + _vms.Count).ToString();
            vm[VdsKeys.DisplayPort] = (5900 + NextDisplay()).ToString();
            _vms[vmId] = vm;
            return Ok("Migration done");
        }

        private XmlRpcStruct Shutdown(object[] a)
        {
            if (a.Length == 1)
            {
                // powerDown: the VM goes down at once
                return VmReply(S(a, 0), "Down", vm => { vm["exitCode"] = 0; vm["exitMessage"] = "User shut down"; });
            }
            return StatusOf(SetVm(S(a, 0), "Powering down", vm => vm["exitMessage"] = S(a, 2)), "Machine shut down");
        }

        private XmlRpcStruct SetVm(string vmId, string status, Action<XmlRpcStruct> change)
        {
            XmlRpcStruct vm;
            if (vmId == null || !_vms.TryGetValue(vmId, out vm))
            {
                return null;
            }
            if (status != null)
            {
                vm[VdsKeys.Status] = status;
            }
            if (change != null)
            {
                change(vm);
            }
            return vm;
        }

        private XmlRpcStruct VmReply(string vmId, string status, Action<XmlRpcStruct> change = null)
        {
            XmlRpcStruct vm = SetVm(vmId, status, change);
            return vm == null ? Error(NoVM, "Virtual machine does not exist") : Reply("vmList", Copy(vm));
        }

        private static XmlRpcStruct VmStats(XmlRpcStruct vm)
        {
            XmlRpcStruct s = new XmlRpcStruct();
            foreach (string key in new[] { VdsKeys.VmId, VdsKeys.Status, VdsKeys.DisplayPort, "displayType", "pid", "username", "exitCode", "exitMessage", "cdrom", "floppy", "timeOffset", "clientIp" })
            {
                if (vm.ContainsKey(key))
                {
                    s[key] = vm[key];
                }
            }
            s["displayIp"] = "127.0.0.1";
            // CPU and memory figures are fixed, and the state moves on only when stats are read,
            // where a real agent reports what the guest process is doing at the time.
            s["elapsedTime"] = ((int)(DateTime.UtcNow - (DateTime)vm["startTime"]).TotalSeconds).ToString();
            s["cpuSys"] = "0.50";
            s["cpuUser"] = "1.50";
            s["memUsage"] = "10";
            s["session"] = vm.ContainsKey("username") ? "UserLoggedOn" : "Unknown";
            s["monitorResponse"] = "0";
            s["network"] = new XmlRpcStruct();
            s["disks"] = new XmlRpcStruct();
            // arrived by a migration, a VM runs from the next report on
            if (S(vm, VdsKeys.Status) == "Migration Destination")
            {
                vm[VdsKeys.Status] = "Up";
            }
            // saving its state (hibernate) or powering down, a VM is down by the next report
            if (S(vm, VdsKeys.Status) == "Saving State" || S(vm, VdsKeys.Status) == "Powering down")
            {
                vm[VdsKeys.Status] = "Down";
                vm["exitCode"] = 0;
            }
            return s;
        }

        #endregion

        #region host

        /// <summary>
        /// The hardware and software figures are fixed and the same on every call, where a real
        /// agent reports the machine it runs on; only the networks, bonds, VLANs and VM counts
        /// follow the state held here.
        /// </summary>
        private XmlRpcStruct Capabilities()
        {
            XmlRpcStruct c = new XmlRpcStruct();
            c["cpuCores"] = 4;
            c["cpuSockets"] = 1;
            c["cpuModel"] = "Stand-in CPU";
            c["cpuSpeed"] = "2400.000";
            c["cpuFlags"] = "fpu,vme,de,pse,msr,pae,mce,cx8,apic,sep,mtrr,pge,mca,cmov,pat,clflush,mmx,fxsr,sse,sse2,nx,lm,vmx";
            c["memSize"] = "8192";
            c["reservedMem"] = "256";
            c["guestOverhead"] = "65";
            c["kvmEnabled"] = "true";
            c["version_name"] = "Snow Man";
            c["software_version"] = "4.5";
            c["software_revision"] = "1";
            c["build_name"] = "stand-in";
            c["clusterLevels"] = new[] { "2.1", "2.2" };
            c["supportedRHEVMs"] = new[] { "2.1", "2.2" };
            c["operatingSystem"] = Package("Stand-in host", "1", "1");
            c["packages"] = new[] { Package("kvm", "83", "1"), Package("qspice-libs", "0.4", "1"), Package("kernel", "2.6.18", "1") };
            XmlRpcStruct nics = new XmlRpcStruct();
            XmlRpcStruct eth0 = new XmlRpcStruct();
            eth0["speed"] = 1000;
            eth0["addr"] = "127.0.0.1";
            eth0["netmask"] = "255.0.0.0";
            eth0["hwaddr"] = "00:1a:4a:00:00:01";
            nics["eth0"] = eth0;
            for (int i = 1; i < 3; i++)
            {
                XmlRpcStruct eth = new XmlRpcStruct();
                eth["speed"] = 1000;
                eth["addr"] = "";
                eth["netmask"] = "";
                eth["hwaddr"] = "00:1a:4a:00:00:0" + (i + 1);
                nics["eth" + i] = eth;
            }
            c["nics"] = nics;
            c["networks"] = Copy(_networks);
            c["vlans"] = Copy(_vlans);
            c["bondings"] = Copy(_bondings);
            c["lastClientIface"] = "eth0";
            c["netConfigDirty"] = _netConfigDirty.ToString();
            c["vmCount"] = _vms.Count;
            c["vmActive"] = _vms.Values.Count(v => S(v, VdsKeys.Status) == "Up");
            c["vmMigrating"] = _vms.Values.Count(v => S(v, VdsKeys.Status) == "Migration Source");
            return c;
        }

        private static XmlRpcStruct Package(string name, string version, string release)
        {
            XmlRpcStruct p = new XmlRpcStruct();
            p["name"] = name;
            p["version"] = version;
            p["release"] = release;
            return p;
        }

        private XmlRpcStruct Stats()
        {
            XmlRpcStruct s = new XmlRpcStruct();
            s["cpuIdle"] = "97.00";
            s["cpuLoad"] = "0.10";
            s["cpuSys"] = "1.00";
            s["cpuUser"] = "2.00";
            s["memUsed"] = (5 + _vms.Count).ToString();
            // The load figures are fixed, and the free memory falls by 512 for each VM held, for
            // example 7680 - 512 * 3 = 6144 with three VMs, where a real agent measures the host.
            s["memAvailable"] = (7680 - 512 * _vms.Count).ToString();
            s["memShared"] = "0";
            s["swapFree"] = "2048";
            s["swapTotal"] = "2048";
            s["ksmCpu"] = 0;
            s["ksmPages"] = 64;
            s["ksmState"] = false;
            s["netConfigDirty"] = _netConfigDirty.ToString();
            s["vmCount"] = _vms.Count;
            s["vmActive"] = _vms.Values.Count(v => S(v, VdsKeys.Status) == "Up");
            s["vmMigrating"] = _vms.Values.Count(v => S(v, VdsKeys.Status) == "Migration Source");
            s["elapsedTime"] = ((int)(DateTime.UtcNow - _started).TotalSeconds).ToString();
            XmlRpcStruct network = new XmlRpcStruct();
            XmlRpcStruct eth0 = new XmlRpcStruct();
            eth0["name"] = "eth0";
            eth0["rxRate"] = "0.1";
            eth0["txRate"] = "0.1";
            eth0["rxDropped"] = "0";
            eth0["txDropped"] = "0";
            eth0["speed"] = "1000";
            eth0["state"] = "up";
            network["eth0"] = eth0;
            s["network"] = network;
            XmlRpcStruct domains = new XmlRpcStruct();
            foreach (XmlRpcStruct pool in _pools.Values.Where(p => true.Equals(p["connected"])))
            {
                foreach (string sd in pool.ContainsKey("shared") ? SharedDomains(S(pool, "shared")) : PoolDomains(pool))
                {
                    XmlRpcStruct d = new XmlRpcStruct();
                    d["code"] = 0;
                    d["delay"] = "0.001";
                    d["lastCheck"] = "1.0";
                    d["valid"] = true;
                    domains[sd] = d;
                }
            }
            s["storageDomains"] = domains;
            return s;
        }

        private XmlRpcStruct AddNetwork(string bridge, string vlan, string bond, string[] nics, XmlRpcStruct options)
        {
            if (_networks.ContainsKey(bridge))
            {
                return Error(Exist, "Network already exists: " + bridge);
            }
            string port = !string.IsNullOrEmpty(bond) ? bond : nics.FirstOrDefault();
            if (!string.IsNullOrEmpty(bond))
            {
                XmlRpcStruct b = new XmlRpcStruct();
                b["slaves"] = nics;
                b["addr"] = "";
                b["netmask"] = "";
                _bondings[bond] = b;
            }
            if (!string.IsNullOrEmpty(vlan) && port != null)
            {
                port = port + "." + vlan;
                XmlRpcStruct v = new XmlRpcStruct();
                v["addr"] = "";
                v["netmask"] = "";
                _vlans[port] = v;
            }
            XmlRpcStruct net = new XmlRpcStruct();
            net["ports"] = port == null ? new string[0] : new[] { port };
            net["addr"] = options != null && options.ContainsKey("IPADDR") ? options["IPADDR"] : "";
            net["netmask"] = options != null && options.ContainsKey("NETMASK") ? options["NETMASK"] : "";
            net["gateway"] = options != null && options.ContainsKey("GATEWAY") ? options["GATEWAY"] : "";
            net["cfg"] = options == null ? new XmlRpcStruct() : Copy(options);
            _networks[bridge] = net;
            _netConfigDirty = true;
            return Ok("Done");
        }

        private XmlRpcStruct DelNetwork(string bridge)
        {
            XmlRpcStruct net = _networks[bridge] as XmlRpcStruct;
            if (net == null)
            {
                return Error(Exist, "Network does not exist: " + bridge);
            }
            foreach (string port in Strings(net["ports"]))
            {
                _vlans.Remove(port);
                _bondings.Remove(port);
            }
            _networks.Remove(bridge);
            _netConfigDirty = true;
            return Ok("Done");
        }

        private XmlRpcStruct EditNetwork(object[] a)
        {
            XmlRpcStruct r = DelNetwork(S(a, 0));
            if ((int)((XmlRpcStruct)r["status"])["code"] != Done)
            {
                return r;
            }
            return AddNetwork(S(a, 1), S(a, 2), S(a, 3), Strings(a[4]), a.Length > 5 ? a[5] as XmlRpcStruct : null);
        }

        private XmlRpcStruct FenceNode(object[] a)
        {
            // Only the remembered power state changes, and every argument but the address and the
            // action is ignored, where a real agent runs a fence agent against the node's power
            // device.
            string action = S(a, 5);
            if (action == "on" || action == "off")
            {
                _fencePower = action;
            }
            else if (action == "reboot" || action == "restart")
            {
                _fencePower = "on";
            }
            XmlRpcStruct r = Ok(action == "status" ? "Done" : "Fence action " + action + " sent to " + S(a, 0));
            r["power"] = _fencePower;
            return r;
        }

        #endregion

        #region storage

        /// <summary>
        /// Every connection reports status 0, and nothing is mounted or logged in to, where a real
        /// agent tries each connection and gives an error code for each one that fails.
        /// </summary>
        private XmlRpcStruct StorageServer(object[] a, bool? connect)
        {
            int type = (int)a[0];
            List<XmlRpcStruct> statuses = new List<XmlRpcStruct>();
            foreach (object o in (IEnumerable)a[2])
            {
                XmlRpcStruct conn = (XmlRpcStruct)o;
                string id = S(conn, "id") ?? Guid.NewGuid().ToString();
                if (connect == true)
                {
                    XmlRpcStruct stored = Copy(conn);
                    stored["serverType"] = type;
                    stored["target"] = S(conn, "connection");
                    _connections[id] = stored;
                }
                else if (connect == false)
                {
                    _connections.Remove(id);
                }
                XmlRpcStruct st = new XmlRpcStruct();
                st["id"] = id;
                st["status"] = 0;
                statuses.Add(st);
            }
            return Reply("statuslist", statuses.ToArray());
        }

        private XmlRpcStruct Domain(string sd)
        {
            XmlRpcStruct d;
            return sd != null && _domains.TryGetValue(sd, out d) ? d : null;
        }

        private XmlRpcStruct Pool(string sp)
        {
            XmlRpcStruct p;
            return sp != null && _pools.TryGetValue(sp, out p) ? p : null;
        }

        private static List<string> PoolDomains(XmlRpcStruct pool)
        {
            return (List<string>)pool["domains"];
        }

        private XmlRpcStruct CreateStorageDomain(object[] a)
        {
            string sd = S(a, 1);
            if (_domains.ContainsKey(sd))
            {
                return Error(StorageDomainAlreadyExists, "Storage domain already exists: " + sd);
            }
            int type = (int)a[0];
            int cls = (int)a[4];
            XmlRpcStruct d = new XmlRpcStruct();
            d["name"] = S(a, 2);
            d["type"] = type >= 0 && type < StorageTypes.Length ? StorageTypes[type] : "UNKNOWN";
            d["class"] = cls >= 0 && cls < DomainClasses.Length ? DomainClasses[cls] : "Unknown";
            d["remotePath"] = S(a, 3);
            if (d["type"].ToString() != "NFS")
            {
                d["vguuid"] = S(a, 3);
            }
            d["status"] = "Unattached";
            d["disktotal"] = (100 * GB).ToString();
            d["diskfree"] = (90 * GB).ToString();
            _domains[sd] = d;
            _images[sd] = new Dictionary<string, Dictionary<string, XmlRpcStruct>>();
            return Ok("Done");
        }

        private string RemoveDomain(string sd)
        {
            foreach (XmlRpcStruct pool in _pools.Values)
            {
                PoolDomains(pool).Remove(sd);
            }
            _domains.Remove(sd);
            _images.Remove(sd);
            _ovfs.Remove(sd);
            return "Done";
        }

        private XmlRpcStruct DomainStats(string sd)
        {
            XmlRpcStruct d = _domains[sd];
            XmlRpcStruct s = new XmlRpcStruct();
            s["disktotal"] = d["disktotal"];
            s["diskfree"] = d["diskfree"];
            s["status"] = d["status"];
            return s;
        }

        private XmlRpcStruct DomainInfo(string sd)
        {
            XmlRpcStruct info = Copy(_domains[sd]);
            info["pool"] = _pools.Where(p => PoolDomains(p.Value).Contains(sd)).Select(p => p.Key).ToArray();
            info["role"] = _pools.Values.Any(p => S(p, "master_uuid") == sd) ? "Master" : "Regular";
            return info;
        }

        private XmlRpcStruct GetStorageDomainsList(object[] a)
        {
            string sp = S(a, 0);
            int cls = (int)a[1];
            int type = (int)a[2];
            string path = S(a, 3);
            XmlRpcStruct pool = Pool(sp);
            IEnumerable<string> ids = pool != null ? PoolDomains(pool) : (IEnumerable<string>)_domains.Keys;
            string[] list = ids.Where(id =>
                    (cls <= 0 || S(_domains[id], "class") == DomainClasses[Math.Min(cls, DomainClasses.Length - 1)]) &&
                    (type <= 0 || S(_domains[id], "type") == StorageTypes[Math.Min(type, StorageTypes.Length - 1)]) &&
                    (string.IsNullOrEmpty(path) || S(_domains[id], "remotePath") == path))
                .ToArray();
            return Reply("domlist", list);
        }

        private string[] DomainFiles(string sp, string suffix)
        {
            XmlRpcStruct pool = Pool(sp);
            if (pool == null)
            {
                return new string[0];
            }
            return PoolDomains(pool).Where(sd => S(_domains[sd], "class") == "Iso")
                .SelectMany(sd => _images[sd].Keys).Where(n => n.EndsWith(suffix, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        private XmlRpcStruct PoolDomain(object[] a, Func<XmlRpcStruct, XmlRpcStruct, XmlRpcStruct> action)
        {
            XmlRpcStruct d = Domain(S(a, 0));
            if (d == null)
            {
                return NoDomain(S(a, 0));
            }
            XmlRpcStruct p = Pool(S(a, 1));
            if (p == null)
            {
                return NoPool(S(a, 1));
            }
            if (!PoolDomains(p).Contains(S(a, 0)))
            {
                return Error(StorageDomainDoesNotExist, "Storage domain not in pool: " + S(a, 0));
            }
            return action(p, d);
        }

        private string Detach(XmlRpcStruct pool, XmlRpcStruct domain)
        {
            string sd = _domains.First(kv => kv.Value == domain).Key;
            PoolDomains(pool).Remove(sd);
            domain["status"] = "Unattached";
            return "Done";
        }

        private XmlRpcStruct AttachStorageDomain(object[] a)
        {
            XmlRpcStruct d = Domain(S(a, 0));
            if (d == null)
            {
                return NoDomain(S(a, 0));
            }
            XmlRpcStruct p = Pool(S(a, 1));
            if (p == null)
            {
                return NoPool(S(a, 1));
            }
            if (_pools.Values.Any(x => PoolDomains(x).Contains(S(a, 0))))
            {
                return Error(StorageDomainAlreadyAttached, "Storage domain already attached to pool: " + S(a, 0));
            }
            PoolDomains(p).Add(S(a, 0));
            d["status"] = "Attached";
            return Ok("Done");
        }

        /// <summary>The devices join the domain's volume group as physical volumes.</summary>
        private XmlRpcStruct Extend(XmlRpcStruct domain, string[] devices)
        {
            XmlRpcStruct vg;
            if (!_vgs.TryGetValue(S(domain, "vguuid"), out vg))
            {
                return Error(VolumeGroupDoesNotExist, "Volume Group does not exist: " + S(domain, "vguuid"));
            }
            // Each device is counted as 10 GB, whatever it is, where a real volume group grows by
            // the size of the devices added.
            long add = devices.Length * 10 * GB;
            vg["pvlist"] = ((XmlRpcStruct[])vg["pvlist"]).Concat(devices.Select(dev => Pv(dev, S(vg, "vgUUID")))).ToArray();
            vg["vgsize"] = (long.Parse(S(vg, "vgsize")) + add).ToString();
            vg["vgfree"] = (long.Parse(S(vg, "vgfree")) + add).ToString();
            domain["disktotal"] = (long.Parse(S(domain, "disktotal")) + add).ToString();
            domain["diskfree"] = (long.Parse(S(domain, "diskfree")) + add).ToString();
            return Ok("Done");
        }

        private XmlRpcStruct ConnectStoragePool(object[] a)
        {
            XmlRpcStruct p = Pool(S(a, 0)) ?? SharedPool(S(a, 0));
            if (p == null)
            {
                return NoPool(S(a, 0));
            }
            p["connected"] = true;
            p["hostSpmId"] = a[1];
            return Ok("Done");
        }

        /// <summary>A pool another agent holds, as its file names it; null when there is none.</summary>
        private XmlRpcStruct SharedPool(string sp)
        {
            if (!File.Exists(PoolFile(sp)))
            {
                return null;
            }
            XmlRpcStruct p = new XmlRpcStruct();
            p["lver"] = -1;
            p["spm_id"] = -1;
            p["spmStatus"] = "UNINITIALIZED";
            p["connected"] = false;
            p["shared"] = sp;
            p["domains"] = SharedDomains(sp);
            _pools[sp] = p;
            return p;
        }

        private static List<string> SharedDomains(string sp)
        {
            return File.Exists(PoolFile(sp)) ? File.ReadAllLines(PoolFile(sp)).Where(l => l.Length > 0).ToList() : new List<string>();
        }

        private static string PoolFile(string sp)
        {
            return Path.Combine(PoolFolder, sp + ".pool");
        }

        /// <summary>Writes the file of each pool this agent holds whose domains changed, and drops the files of pools gone.</summary>
        private void Publish()
        {
            foreach (KeyValuePair<string, XmlRpcStruct> p in _pools.Where(p => !p.Value.ContainsKey("shared")))
            {
                string text = string.Join("\n", PoolDomains(p.Value));
                string old;
                if (!_published.TryGetValue(p.Key, out old) || old != text)
                {
                    Directory.CreateDirectory(PoolFolder);
                    File.WriteAllText(PoolFile(p.Key), text);
                    _published[p.Key] = text;
                }
            }
            foreach (string gone in _published.Keys.Where(sp => !_pools.ContainsKey(sp)).ToList())
            {
                File.Delete(PoolFile(gone));
                _published.Remove(gone);
            }
        }

        private XmlRpcStruct CreateStoragePool(object[] a)
        {
            string sp = S(a, 1);
            if (_pools.ContainsKey(sp))
            {
                return Error(StoragePoolAlreadyExists, "Storage pool already exists: " + sp);
            }
            string[] doms = Strings(a[4]);
            foreach (string sd in doms)
            {
                if (!_domains.ContainsKey(sd))
                {
                    return NoDomain(sd);
                }
                if (_pools.Values.Any(x => PoolDomains(x).Contains(sd)))
                {
                    return Error(StorageDomainAlreadyAttached, "Storage domain already attached to pool: " + sd);
                }
            }
            int type = (int)a[0];
            XmlRpcStruct p = new XmlRpcStruct();
            p["name"] = S(a, 2);
            p["type"] = type >= 0 && type < StorageTypes.Length ? StorageTypes[type] : "UNKNOWN";
            p["master_uuid"] = S(a, 3);
            p["master_ver"] = a[5];
            p["lver"] = -1;
            p["spm_id"] = -1;
            p["spmStatus"] = "UNINITIALIZED";
            p["connected"] = false;
            p["domains"] = new List<string>(doms);
            _pools[sp] = p;
            foreach (string sd in doms)
            {
                _domains[sd]["status"] = sd == S(a, 3) ? "Active" : "Attached";
            }
            return Ok("Done");
        }

        private XmlRpcStruct ReconstructMaster(object[] a)
        {
            XmlRpcStruct p = Pool(S(a, 0));
            if (a.Length == 3)
            {
                // storage side: (spUUID, msdUUID, masterVersion) -> the pool's domains
                if (p == null)
                {
                    return NoPool(S(a, 0));
                }
                p["master_uuid"] = S(a, 1);
                p["master_ver"] = int.Parse(S(a, 2));
                return Reply("domlist", PoolDomains(p).ToArray());
            }
            // host side: (spUUID, poolName, masterDom, domDict, masterVersion, ...) rebuilds the pool
            if (Domain(S(a, 2)) == null)
            {
                return NoDomain(S(a, 2));
            }
            if (p == null)
            {
                p = new XmlRpcStruct();
                p["type"] = _domains[S(a, 2)]["type"];
                p["lver"] = -1;
                p["spm_id"] = -1;
                p["spmStatus"] = "UNINITIALIZED";
                p["connected"] = false;
                _pools[S(a, 0)] = p;
            }
            p["name"] = S(a, 1);
            p["master_uuid"] = S(a, 2);
            p["master_ver"] = a[4];
            List<string> doms = new List<string>();
            foreach (DictionaryEntry e in (XmlRpcStruct)a[3])
            {
                if (_domains.ContainsKey(e.Key.ToString()))
                {
                    doms.Add(e.Key.ToString());
                    _domains[e.Key.ToString()]["status"] = e.Key.ToString() == S(a, 2) ? "Active" : Capital(e.Value.ToString());
                }
            }
            if (!doms.Contains(S(a, 2)))
            {
                doms.Add(S(a, 2));
                _domains[S(a, 2)]["status"] = "Active";
            }
            p["domains"] = doms;
            return Ok("Done");
        }

        private static string Capital(string s)
        {
            return string.IsNullOrEmpty(s) ? s : char.ToUpperInvariant(s[0]) + s.Substring(1).ToLowerInvariant();
        }

        private XmlRpcStruct GetStoragePoolInfo(object[] a)
        {
            XmlRpcStruct p = Pool(S(a, 0));
            if (p == null)
            {
                return NoPool(S(a, 0));
            }
            XmlRpcStruct info = new XmlRpcStruct();
            info["name"] = p["name"];
            info["type"] = p["type"];
            info["master_uuid"] = p["master_uuid"];
            info["master_ver"] = p["master_ver"];
            info["lver"] = p["lver"];
            info["spm_id"] = p["spm_id"];
            info["domains"] = string.Join(",", PoolDomains(p).Select(sd => sd + ":" + S(_domains[sd], "status")));
            // the pool's ISO domain's image directory, where the CD and floppy images are
            string iso = PoolDomains(p).FirstOrDefault(sd => S(_domains[sd], "class") == "Iso");
            info["isoprefix"] = iso == null ? "" : "/rhev/data-center/" + S(a, 0) + "/" + iso + "/images/11111111-1111-1111-1111-111111111111";
            XmlRpcStruct dominfo = new XmlRpcStruct();
            foreach (string sd in PoolDomains(p))
            {
                dominfo[sd] = DomainStats(sd);
            }
            XmlRpcStruct r = Reply("info", info);
            r["dominfo"] = dominfo;
            return r;
        }

        private XmlRpcStruct DestroyStoragePool(object[] a)
        {
            XmlRpcStruct p = Pool(S(a, 0));
            if (p == null)
            {
                return NoPool(S(a, 0));
            }
            foreach (string sd in PoolDomains(p))
            {
                _domains[sd]["status"] = "Unattached";
            }
            _pools.Remove(S(a, 0));
            _ovfs.Remove(S(a, 0));
            return Ok("Done");
        }

        /// <summary>
        /// The host's block devices: four 10 GB iSCSI LUNs of one target on 127.0.0.1, each with the
        /// volume group whose physical volume it is.
        /// </summary>
        private IEnumerable<XmlRpcStruct> Devices()
        {
            // These are the same four devices on every host, with nothing scanned, where a real
            // agent lists the block devices it sees.
            for (int i = 1; i <= 4; i++)
            {
                XmlRpcStruct dev = new XmlRpcStruct();
                dev["GUID"] = "36001405000000000000000000000000" + i;
                dev["capacity"] = (10 * GB).ToString();
                dev["vendorID"] = "STANDIN";
                dev["productID"] = "LUN";
                dev["devtype"] = "iSCSI";
                XmlRpcStruct path = new XmlRpcStruct();
                path["connection"] = "127.0.0.1";
                path["iqn"] = "iqn.2026-12.in.stand:target";
                path["port"] = "3260";
                path["portal"] = "1";
                dev["pathlist"] = new[] { path };
                XmlRpcStruct state = new XmlRpcStruct();
                state["physdev"] = "sd" + (char)('a' + i);
                state["state"] = "active";
                dev["pathstatus"] = new[] { state };
                XmlRpcStruct pv = _vgs.Values.SelectMany(vg => (XmlRpcStruct[])vg["pvlist"]).FirstOrDefault(p => S(p, "GUID") == S(dev, "GUID"));
                dev["pvUUID"] = pv == null ? "" : pv["pvUUID"];
                dev["vgUUID"] = pv == null ? "" : pv["vgUUID"];
                yield return dev;
            }
        }

        /// <summary>
        /// One device, which the manager asks for to add it to a domain's volume group: a device that
        /// is a physical volume of a volume group already is not offered.
        /// </summary>
        private XmlRpcStruct DeviceInfo(object[] a)
        {
            XmlRpcStruct dev = Devices().FirstOrDefault(d => S(d, "GUID") == S(a, 0));
            if (dev == null)
            {
                return Error(VolumeGroupDoesNotExist, "Device not found: " + S(a, 0));
            }
            return S(dev, "vgUUID") == "" ? Reply("info", dev) : Error(InvalidPhysDev, "Device is in volume group " + S(dev, "vgUUID") + ": " + S(a, 0));
        }

        private XmlRpcStruct CreateVG(object[] a)
        {
            string id = Guid.NewGuid().ToString();
            string[] devices = Strings(a[1]);
            XmlRpcStruct vg = new XmlRpcStruct();
            vg["vgUUID"] = id;
            vg["name"] = S(a, 0);
            vg["vgsize"] = (devices.Length * 10 * GB).ToString();
            vg["vgfree"] = (devices.Length * 10 * GB).ToString();
            vg["vgtype"] = 2;
            vg["pvlist"] = devices.Select(dev => Pv(dev, id)).ToArray();
            _vgs[id] = vg;
            XmlRpcStruct r = Reply("uuid", id);
            return r;
        }

        private static XmlRpcStruct Pv(string device, string vg)
        {
            XmlRpcStruct pv = new XmlRpcStruct();
            pv["GUID"] = device;
            pv["pvUUID"] = Guid.NewGuid().ToString();
            pv["vgUUID"] = vg;
            pv["capacity"] = (10 * GB).ToString();
            return pv;
        }

        #endregion

        #region SPM and tasks

        private XmlRpcStruct SpmStart(object[] a)
        {
            XmlRpcStruct p = Pool(S(a, 0));
            if (p == null)
            {
                return NoPool(S(a, 0));
            }
            p["spmStatus"] = "SPM";
            p["lver"] = (int)p["lver"] + 1;
            p["spm_id"] = p.ContainsKey("hostSpmId") ? p["hostSpmId"] : 1;
            return Task("spmStart");
        }

        private XmlRpcStruct GetSpmStatus(object[] a)
        {
            XmlRpcStruct p = Pool(S(a, 0));
            if (p == null)
            {
                return NoPool(S(a, 0));
            }
            XmlRpcStruct st = new XmlRpcStruct();
            st["spmStatus"] = p["spmStatus"];
            st["spmLver"] = p["lver"];
            st["spmId"] = p["spm_id"];
            return Reply("spm_st", st);
        }

        /// <summary>Starts an asynchronous task; the work is done at once, so the task is finished.</summary>
        private XmlRpcStruct Task(string verb)
        {
            string id = Guid.NewGuid().ToString();
            XmlRpcStruct t = new XmlRpcStruct();
            t["id"] = id;
            t["verb"] = verb;
            t["taskState"] = "finished";
            t["taskResult"] = "success";
            t["code"] = 0;
            t["message"] = "1 jobs completed successfuly";
            _tasks[id] = t;
            return Reply("uuid", id);
        }

        private static XmlRpcStruct TaskStatus(XmlRpcStruct t)
        {
            XmlRpcStruct s = new XmlRpcStruct();
            s["taskID"] = t["id"];
            s["taskState"] = t["taskState"];
            s["taskResult"] = t["taskResult"];
            s["code"] = t["code"];
            s["message"] = t["message"];
            return s;
        }

        private static XmlRpcStruct TaskInfo(XmlRpcStruct t)
        {
            XmlRpcStruct s = new XmlRpcStruct();
            s["id"] = t["id"];
            s["verb"] = t["verb"];
            return s;
        }

        private XmlRpcStruct EndTask(string id, string state, string result, string message)
        {
            XmlRpcStruct t;
            if (!_tasks.TryGetValue(id, out t))
            {
                return NoTask(id);
            }
            t["taskState"] = state;
            t["taskResult"] = result;
            t["message"] = message;
            return Ok("Done");
        }

        #endregion

        #region images and volumes

        private Dictionary<string, XmlRpcStruct> Image(string sd, string img)
        {
            Dictionary<string, Dictionary<string, XmlRpcStruct>> imgs;
            Dictionary<string, XmlRpcStruct> vols;
            if (sd != null && img != null && _images.TryGetValue(sd, out imgs) && imgs.TryGetValue(img, out vols))
            {
                return vols;
            }
            return new Dictionary<string, XmlRpcStruct>();
        }

        private XmlRpcStruct Volume(string sd, string img, string vol)
        {
            XmlRpcStruct v;
            return vol != null && Image(sd, img).TryGetValue(vol, out v) ? v : null;
        }

        /// <summary>A volume's info with its children (the volumes of the image made on top of it).</summary>
        private XmlRpcStruct VolumeInfo(string sd, string img, string vol)
        {
            XmlRpcStruct info = Copy(Volume(sd, img, vol));
            info["children"] = Image(sd, img).Where(v => S(v.Value, "parent") == vol).Select(v => v.Key).ToArray();
            return info;
        }

        private XmlRpcStruct OnVolume(string sd, string img, string vol, Action<XmlRpcStruct> change)
        {
            XmlRpcStruct v = Volume(sd, img, vol);
            if (v == null)
            {
                return NoVolume(vol);
            }
            change(v);
            v["mtime"] = Epoch();
            return Ok("Done");
        }

        private static string Epoch()
        {
            return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
        }

        private void PutVolume(string sd, string img, string vol, XmlRpcStruct info)
        {
            if (!_images[sd].ContainsKey(img))
            {
                _images[sd][img] = new Dictionary<string, XmlRpcStruct>();
            }
            info["uuid"] = vol;
            info["image"] = img;
            info["domain"] = sd;
            _images[sd][img][vol] = info;
        }

        private XmlRpcStruct CreateVolume(object[] a)
        {
            string sd = S(a, 0);
            if (Domain(sd) == null)
            {
                return NoDomain(sd);
            }
            // an int size counts 512-byte blocks, a string size is in bytes
            long size = a[3] is int ? (int)a[3] * 512L : long.Parse(S(a, 3));
            XmlRpcStruct v = new XmlRpcStruct();
            v["pool"] = S(a, 1);
            v["capacity"] = size.ToString();
            v["truesize"] = "0";
            v["apparentsize"] = "0";
            v["format"] = a[4].ToString();
            v["type"] = a[5].ToString();
            v["disktype"] = a[6].ToString();
            v["description"] = S(a, 8);
            v["parent"] = S(a, 10);
            v["legality"] = "LEGAL";
            v["status"] = "OK";
            v["ctime"] = Epoch();
            v["mtime"] = Epoch();
            PutVolume(sd, S(a, 2), S(a, 7), v);
            return Task("createVolume");
        }

        private XmlRpcStruct CopyImage(object[] a)
        {
            // (sdUUID, spUUID, vmGUID, srcImgGUID, srcVolUUID, dstImgGUID, dstVolUUID, descr[, dstSdUUID, ...])
            string sd = S(a, 0);
            XmlRpcStruct src = Volume(sd, S(a, 3), S(a, 4));
            if (src == null)
            {
                return NoVolume(S(a, 4));
            }
            string dstSd = a.Length > 8 && !string.IsNullOrEmpty(S(a, 8)) ? S(a, 8) : sd;
            if (Domain(dstSd) == null)
            {
                return NoDomain(dstSd);
            }
            XmlRpcStruct v = Copy(src);
            v["description"] = S(a, 7);
            v["parent"] = Guid.Empty.ToString();
            v["ctime"] = Epoch();
            PutVolume(dstSd, S(a, 5), S(a, 6), v);
            return Task("copyImage");
        }

        private XmlRpcStruct MergeSnapshots(object[] a)
        {
            // (sdUUID, spUUID, vmGUID, imgGUID, ancestorUUID, successorUUID[, postZero]): the
            // successor takes the ancestor's place in the chain and the volumes after the ancestor
            // up to it are merged into it
            Dictionary<string, XmlRpcStruct> vols = Image(S(a, 0), S(a, 3));
            if (!vols.ContainsKey(S(a, 4)))
            {
                return NoVolume(S(a, 4));
            }
            if (!vols.ContainsKey(S(a, 5)))
            {
                return NoVolume(S(a, 5));
            }
            string ancestor = S(a, 4);
            string cur = S(vols[S(a, 5)], "parent");
            while (cur != null && cur != ancestor && vols.ContainsKey(cur))
            {
                string next = S(vols[cur], "parent");
                vols.Remove(cur);
                cur = next;
            }
            // the ancestor is merged into the successor too, which takes its parent
            vols[S(a, 5)]["parent"] = vols[ancestor]["parent"];
            vols.Remove(ancestor);
            return Task("mergeSnapshots");
        }

        private XmlRpcStruct DeleteVolume(object[] a)
        {
            Dictionary<string, XmlRpcStruct> vols = Image(S(a, 0), S(a, 2));
            foreach (string vol in Strings(a[3]))
            {
                if (!vols.ContainsKey(vol))
                {
                    return NoVolume(vol);
                }
            }
            foreach (string vol in Strings(a[3]))
            {
                vols.Remove(vol);
            }
            if (vols.Count == 0 && _images.ContainsKey(S(a, 0)))
            {
                _images[S(a, 0)].Remove(S(a, 2));
            }
            return Task("deleteVolume");
        }

        private XmlRpcStruct DeleteImage(string sd, string sp, string img)
        {
            if (Domain(sd) == null)
            {
                return NoDomain(sd);
            }
            if (!_images[sd].Remove(img))
            {
                return Error(VolumeDoesNotExist, "Image does not exist in domain: " + img);
            }
            return Task("deleteImage");
        }

        private XmlRpcStruct MoveImage(string sp, string src, string dst, string img, int op)
        {
            if (Domain(src) == null)
            {
                return NoDomain(src);
            }
            if (Domain(dst) == null)
            {
                return NoDomain(dst);
            }
            if (!_images[src].ContainsKey(img))
            {
                return Error(VolumeDoesNotExist, "Image does not exist in domain: " + img);
            }
            Dictionary<string, XmlRpcStruct> vols = _images[src][img];
            foreach (KeyValuePair<string, XmlRpcStruct> kv in vols.ToList())
            {
                PutVolume(dst, img, kv.Key, Copy(kv.Value));
            }
            if (op == 2)
            {
                // move (1 is copy)
                _images[src].Remove(img);
            }
            return Task("moveImage");
        }

        private XmlRpcStruct MoveMultipleImages(object[] a)
        {
            string src = S(a, 1);
            string dst = S(a, 2);
            if (Domain(src) == null)
            {
                return NoDomain(src);
            }
            if (Domain(dst) == null)
            {
                return NoDomain(dst);
            }
            foreach (DictionaryEntry e in (XmlRpcStruct)a[3])
            {
                string img = e.Key.ToString();
                if (_images[src].ContainsKey(img))
                {
                    foreach (KeyValuePair<string, XmlRpcStruct> kv in _images[src][img].ToList())
                    {
                        PutVolume(dst, img, kv.Key, Copy(kv.Value));
                    }
                    _images[src].Remove(img);
                }
            }
            return Task("moveMultipleImages");
        }

        private XmlRpcStruct IrsStats()
        {
            XmlRpcStruct s = new XmlRpcStruct();
            s["cpuSys"] = "1.0";
            s["cpuUser"] = "2.0";
            s["memUsed"] = "5";
            s["diskUtil"] = "1";
            s["readRate"] = "0";
            s["writeRate"] = "0";
            s["disktotal"] = _domains.Values.Sum(d => long.Parse(S(d, "disktotal"))).ToString();
            s["diskfree"] = _domains.Values.Sum(d => long.Parse(S(d, "diskfree"))).ToString();
            return s;
        }

        #endregion

        #region VM metadata

        private static string Scope(string sp, string sd)
        {
            return !string.IsNullOrEmpty(sd) && sd != Guid.Empty.ToString() ? sd : sp;
        }

        private Dictionary<string, string> Ovfs(string scope)
        {
            Dictionary<string, string> map;
            if (!_ovfs.TryGetValue(scope, out map))
            {
                map = new Dictionary<string, string>();
                _ovfs[scope] = map;
            }
            return map;
        }

        private XmlRpcStruct UpdateVm(object[] a)
        {
            string scope = Scope(S(a, 0), a.Length > 2 ? S(a, 2) : null);
            if (Pool(S(a, 0)) == null && Domain(scope) == null)
            {
                return NoPool(S(a, 0));
            }
            foreach (object o in (IEnumerable)a[1])
            {
                XmlRpcStruct vm = (XmlRpcStruct)o;
                Ovfs(scope)[S(vm, "vm")] = S(vm, "ovf");
            }
            return Ok("Done");
        }

        private XmlRpcStruct RemoveVmMeta(object[] a)
        {
            string scope = Scope(S(a, 0), a.Length > 2 ? S(a, 2) : null);
            if (!Ovfs(scope).Remove(S(a, 1)))
            {
                return Error(NoVM, "VM does not exist in storage: " + S(a, 1));
            }
            return Ok("Done");
        }

        private XmlRpcStruct GetVmsInfo(object[] a)
        {
            Dictionary<string, string> map = Ovfs(Scope(S(a, 0), S(a, 1)));
            string[] ids = Strings(a[2]);
            XmlRpcStruct list = new XmlRpcStruct();
            foreach (KeyValuePair<string, string> kv in map)
            {
                if (ids.Length == 0 || ids.Contains(kv.Key))
                {
                    list[kv.Key] = kv.Value;
                }
            }
            return Reply("vmlist", list);
        }

        #endregion
    }

    /// <summary>Struct member names of the VM records the broker sends and reads.</summary>
    internal static class VdsKeys
    {
        public const string VmId = "vmId";
        public const string Status = "status";
        public const string DisplayPort = "displayPort";
        public const string HiberVolHandle = "hiberVolHandle";
    }
}
