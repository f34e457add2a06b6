/*
 * Declares the host-level remote calls of an XML-RPC proxy. They cover VM lifecycle and desktop
 * actions, statistics, networking, fencing, storage connections, domains, pools, volume groups,
 * devices, SPM control and tasks. Each member is sent under its own name unless XmlRpcMethod
 * supplies another, so several C# names are aliases and differ from what the server receives.
 * Arguments go out in declared order, XmlRpcStruct values as structs and arrays as XML-RPC arrays.
 * Each reply is decoded into the named response class.
 */
using System;
using CookComputing.XmlRpc;
using VdsBroker;

namespace VdsBroker
{
    public interface IVdsServer : IXmlRpcProxy
    {
        [XmlRpcMethod]
        OneVmReturnForXmlRpc create(XmlRpcStruct createInfo);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc destroy(string vmId);

        /// <summary>
        /// Three-argument shutdown. powerDown below reaches the same remote name with only vmId and
        /// decodes into OneVmReturnForXmlRpc instead of a status-only reply.
        /// </summary>
        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc shutdown(String vmId, String timeout, String message);

        /// <summary>
        /// reboot is an int, not a bool, so it is sent as an XML-RPC int.
        /// </summary>
        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc shutdownHost(int reboot);

        [XmlRpcMethod]
        OneVmReturnForXmlRpc pause(string vmId);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc hibernate(String vmId, String hiberVolHandle);
      
        [XmlRpcMethod("shutdown")]
        OneVmReturnForXmlRpc powerDown(string vmId);

        /// <summary>
        /// The attribute value equals the member name, so the request goes out as reset either way.
        /// </summary>
        [XmlRpcMethod("reset")]
        OneVmReturnForXmlRpc reset(string vmId);

        /// <summary>
        /// Sent to the server as cont.
        /// </summary>
        [XmlRpcMethod("cont")]
        OneVmReturnForXmlRpc resume(string vmId);

        [XmlRpcMethod]
        VMListReturnForXmlRpc list();

        /// <summary>
        /// Sent as getVdsCapabilities. It shares VDSInfoReturnForXmlRpc with getVdsStats below, so
        /// both replies are read through one class.
        /// </summary>
        [XmlRpcMethod("getVdsCapabilities")]
        VDSInfoReturnForXmlRpc getCapabilities();

        [XmlRpcMethod]
        VDSInfoReturnForXmlRpc getVdsStats();

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc desktopLogin(string vmId, string domain, string user, string password);
        
        /// <summary>
        /// force is typed as a string and goes out as one.
        /// </summary>
        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc desktopLogoff(string vmId, string force);
        
        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc desktopLock(string vmId);
        
        /// <summary>
        /// getVmStats and getAllVmStats both decode into VMInfoListReturnForXmlRpc, so a single-VM
        /// reply is read as a list too.
        /// </summary>
        [XmlRpcMethod]
        VMInfoListReturnForXmlRpc getVmStats(string vmId);

        [XmlRpcMethod]
        VMInfoListReturnForXmlRpc getAllVmStats();

        /// <summary>
        /// Every migration setting travels as a member of the single migrationInfo struct.
        /// </summary>
        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc migrate(XmlRpcStruct migrationInfo);

        /// <summary>
        /// Sent as changeCD. changeFloppy below has the same argument and reply shape but a
        /// different remote name.
        /// </summary>
        [XmlRpcMethod("changeCD")]
        OneVmReturnForXmlRpc changeDisk(string vmId, string imageLocation);

        [XmlRpcMethod("changeFloppy")]
        OneVmReturnForXmlRpc changeFloppy(string vmId, string imageLocation);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc heartBeat();

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc monitorCommand(string vmId, string monitorCommand);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc sendHcCmdToDesktop(string vmId, string hcCommand);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc setVmTicket(string vmId, string otp64, string sec);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc startSpice(String vdsIp, int port, string ticket);

        /// <summary>
        /// addNetwork, delNetwork and editNetwork keep vlan, bond and nics in the same relative
        /// order. editNetwork takes oldBridge and newBridge where the others take bridge, and nics
        /// is sent as an array and options as a struct.
        /// </summary>
        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc addNetwork(String bridge, String vlan, String bond, String[] nics, XmlRpcStruct options);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc delNetwork(String bridge, String vlan, String bond, String[] nics);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc editNetwork(String oldBridge, String newBridge, String vlan, String bond, String[] nics,
                                              XmlRpcStruct options);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc setSafeNetworkConfig();

        /// <summary>
        /// Every fenceNode argument, including port, secured and options, is typed and sent as a
        /// string.
        /// </summary>
        [XmlRpcMethod]
        FenceStatusReturnForXmlRpc fenceNode(String ip, String port, String type, String user, String password, String action, String secured, String options);

        /// <summary>
        /// connectStorageServer, validateStorageServerConnection and disconnectStorageServer take
        /// identical arguments and decode into ServerConnectionStatusReturnForXmlRpc.
        /// </summary>
        [XmlRpcMethod]
        ServerConnectionStatusReturnForXmlRpc connectStorageServer(Int32 serverType, String spUUID, XmlRpcStruct[] args);

        [XmlRpcMethod]
        ServerConnectionStatusReturnForXmlRpc validateStorageServerConnection(Int32 serverType, String spUUID, XmlRpcStruct[] args);

        [XmlRpcMethod]
        ServerConnectionStatusReturnForXmlRpc disconnectStorageServer(Int32 serverType, String spUUID, XmlRpcStruct[] args);

        [XmlRpcMethod]
        ServerConnectionListReturnForXmlRpc getStorageConnectionsList(String spUUID);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc validateStorageDomain(String sdUUID);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc createStorageDomain(Int32 domainType, String sdUUID, String domainName, String arg, Int32 storageType);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc formatStorageDomain(String sdUUID);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc connectStoragePool(String spUUID, Int32 hostSpmId, String SCSIKey, String masterdomainId, Int32 masterVersion);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc disconnectStoragePool(String spUUID, Int32 hostSpmId, String SCSIKey);

        /// <summary>
        /// createStoragePool and reconstructMaster send lockPolicy through leaseRetries in the same
        /// trailing order. Where createStoragePool passes domList as an array, reconstructMaster
        /// passes domDict as a struct.
        /// </summary>
        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc createStoragePool(Int32 poolType, String spUUID, String poolName, String msdUUID, String[] domList, Int32 masterVersion,
                                               String lockPolicy, Int32 lockRenewalIntervalSec, Int32 leaseTimeSec, Int32 ioOpTimeoutSec, Int32 leaseRetries);

        /// <summary>
        /// Differs from IIrsServer.reconstructMaster in arguments and reply: masterVersion is an
        /// int here, and only a status comes back.
        /// </summary>
        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc reconstructMaster(String spUUID, String poolName, String masterDom, XmlRpcStruct domDict, Int32 masterVersion,
                                               String lockPolicy, Int32 lockRenewalIntervalSec, Int32 leaseTimeSec, Int32 ioOpTimeoutSec, Int32 leaseRetries);

        [XmlRpcMethod]
        OneStorageDomainStatsReturnForXmlRpc getStorageDomainStats(String sdUUID);

        [XmlRpcMethod]
        OneStorageDomainInfoReturnForXmlRpc getStorageDomainInfo(String sdUUID);

        [XmlRpcMethod]
        StorageDomainListReturnForXmlRpc getStorageDomainsList(String spUUID, Int32 domainType, Int32 poolType, String path);

        /// <summary>
        /// Same signature as IIrsServer.getIsoList, but this one is sent through a proxy built from
        /// IVdsServer.
        /// </summary>
        [XmlRpcMethod]
        IsoListReturnForXmlRpc getIsoList(String spUUID);

        [XmlRpcMethod]
        OneUuidReturnForXmlRpc createVG(String sdUUID, String[] deviceList);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc removeVG(String vgUUID);

        [XmlRpcMethod]
        VGListReturnForXmlRpc getVGList();

        [XmlRpcMethod]
        OneVGReturnForXmlRpc getVGInfo(String vgUUID);

        [XmlRpcMethod]
        LUNListReturnForXmlRpc getDeviceList(Int32 storageType);

        [XmlRpcMethod]
        OneLUNReturnForXmlRpc getDeviceInfo(String devGUID);

        [XmlRpcMethod]
        IQNListReturnForXmlRpc discoverSendTargets(XmlRpcStruct args);

        [XmlRpcMethod]
        SessionsListReturnForXmlRpc getSessionList();

        /// <summary>
        /// spmStart decodes into OneUuidReturnForXmlRpc rather than a status-only reply. prevID and
        /// prevLVER appear in the same order in fenceSpmStorage.
        /// </summary>
        [XmlRpcMethod]
        OneUuidReturnForXmlRpc spmStart(String spUUID, Int32 prevID, String prevLVER, Int32 recoveryMode, String SCSIFencing);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc spmStop(String spUUID);

        /// <summary>
        /// Sent to the server as getSpmStatus.
        /// </summary>
        [XmlRpcMethod("getSpmStatus")]
        SpmStatusReturnForXmlRpc spmStatus(String spUUID);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc fenceSpmStorage(String spUUID, Int32 prevID, String prevLVER);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc refreshStoragePool(String spUUID, String msdUUID, Int32 masterVersion);

        /// <summary>
        /// getTaskStatus and getTaskInfo take one taskUUID, while the getAll variants take no
        /// arguments and decode into list reply types.
        /// </summary>
        [XmlRpcMethod]
        TaskStatusReturnForXmlRpc getTaskStatus(String taskUUID);

        [XmlRpcMethod]
        TaskStatusListReturnForXmlRpc getAllTasksStatuses();

        [XmlRpcMethod]
        TaskInfoReturnForXmlRpc getTaskInfo(String taskUUID);

        [XmlRpcMethod]
        TaskInfoListReturnForXmlRpc getAllTasksInfo();

        /// <summary>
        /// stopTask, clearTask and revertTask share one string argument and a status-only reply.
        /// </summary>
        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc stopTask(String taskUUID);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc clearTask(String taskUUID);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc revertTask(String taskUUID);
    }
}
