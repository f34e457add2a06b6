/*
 * Declares the remote calls that an XML-RPC proxy built from this interface sends. Each member
 * becomes one request, and its parameters are serialized in declared order. The request is named
 * after the member, or after the string given in XmlRpcMethod. The calls cover volumes, images,
 * storage domains and pools, import and export candidates, and VM records. Each reply is decoded
 * by the CookComputing.XmlRpc library into the named response class. Several members share one
 * remote name with different parameter lists, so the argument count or types the caller uses
 * decide which request form goes out. IXmlRpcProxy supplies the proxy's connection settings, such
 * as its Url.
 */
using System;
using CookComputing.XmlRpc;

namespace VdsBroker
{
    public interface IIrsServer : IXmlRpcProxy
    {
        /// <summary>
        /// Sends size as an XML-RPC int, which bounds it to the Int32 range.
        /// </summary>
        [XmlRpcMethod]
        OneUuidReturnForXmlRpc createVolume(String sdUUID, String spUUID, String imgGUID, Int32 size, Int32 volFormat, Int32 volType, Int32 diskType,
                                         String volUUID, String descr, String srcImgGUID, String srcVolUUID);

        /// <summary>
        /// Reaches the same remote createVolume as the overload above, with every argument in the
        /// same position. Only the wire type of size differs: it goes out as a string, so the C#
        /// type of the size argument picks the form.
        /// </summary>
        [XmlRpcMethod]
        OneUuidReturnForXmlRpc createVolume(String sdUUID, String spUUID, String imgGUID, String size, Int32 volFormat, Int32 volType, Int32 diskType,
                                            String volUUID, String descr, String srcImgGUID, String srcVolUUID);

        /// <summary>
        /// Eight-argument form of copyImage. The overload below keeps these eight in place and
        /// appends dstSdUUID, volType, volFormat, preallocate, postZero and force, in that order.
        /// </summary>
        [XmlRpcMethod]
        OneUuidReturnForXmlRpc copyImage(String sdUUID, String spUUID, String vmGUID, String srcImgGUID, String srcVolUUID,
                                         String dstImgGUID, String dstVolUUID, String descr);

        [XmlRpcMethod]
        OneUuidReturnForXmlRpc copyImage(String sdUUID, String spUUID, String vmGUID, String srcImgGUID, String srcVolUUID,
                                         String dstImgGUID, String dstVolUUID, String descr, String dstSdUUID, Int32 volType, Int32 volFormat, Int32 preallocate, String postZero, String force);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc setVolumeDescription(String sdUUID, String spUUID, String imgGUID, String volUUID, String description);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc setVolumeLegality(String sdUUID, String spUUID, String imgGUID, String volUUID, String legality);

        /// <summary>
        /// mergeSnapshots goes out with or without a trailing postZero string, depending on which
        /// overload the caller uses.
        /// </summary>
        [XmlRpcMethod]
        OneUuidReturnForXmlRpc mergeSnapshots(String sdUUID, String spUUID, String vmGUID, String imgGUID, String ancestorUUID, String successorUUID);

        [XmlRpcMethod]
        OneUuidReturnForXmlRpc mergeSnapshots(String sdUUID, String spUUID, String vmGUID, String imgGUID, String ancestorUUID, String successorUUID, String postZero);

        /// <summary>
        /// volUUID is sent as an XML-RPC array, so one request carries every listed volume. The
        /// second overload only adds a force string after postZero.
        /// </summary>
        [XmlRpcMethod]
        OneUuidReturnForXmlRpc deleteVolume(String sdUUID, String spUUID, String imgGUID, String[] volUUID, String postZero);

        [XmlRpcMethod]
        OneUuidReturnForXmlRpc deleteVolume(String sdUUID, String spUUID, String imgGUID, String[] volUUID, String postZero, String force);

        [XmlRpcMethod]
        UuidListReturnForXmlRpc getVolumesList(String sdUUID, String spUUID, String imgGUID);

        [XmlRpcMethod]
        OneImageInfoReturnForXmlRpc getVolumeInfo(String sdUUID, String spUUID, String imgGUID, String volUUID);

        /// <summary>
        /// The attribute sends this request as getStats, so the name getIrsStats never reaches the
        /// server.
        /// </summary>
        [XmlRpcMethod("getStats")]
        IrsStatsAndStatusXmlRpc getIrsStats();

        /// <summary>
        /// Arguments are positional, so this order, from sdUUID through force, is exactly what the
        /// server receives. volumesList goes out as an array, and collapse and force as strings.
        /// </summary>
        [XmlRpcMethod]
        OneUuidReturnForXmlRpc exportCandidate(String sdUUID,
                                               String vmGUID,
                                               String[] volumesList,
                                               String vmMeta,
                                               String templateGUID,
                                               String templateVolGUID,
                                               String templateMeta,
                                               String expPath,
                                               String collapse,
                                               String force);

        [XmlRpcMethod]
        IrsVMListReturnForXmlRpc getImportCandidates(String path, String type, String vmType);

        [XmlRpcMethod]
        ImportCandidatesInfoReturnForXmlRpc getImportCandidatesInfo(String path, String type, String vmType);

        [XmlRpcMethod]
        ImportCandidateInfoReturnForXmlRpc getCandidateInfo(String candidateGUID, String path, String type);

        [XmlRpcMethod]
        OneUuidReturnForXmlRpc importCandidate(String sdUUID, String vmGUID, String templateGUID, String templateVolGUID, String path, String type, String force);

        /// <summary>
        /// getIsoList and getFloppyList take the same single argument and both decode their replies
        /// into IsoListReturnForXmlRpc.
        /// </summary>
        [XmlRpcMethod]
        IsoListReturnForXmlRpc getIsoList(String spUUID);

        [XmlRpcMethod]
        IsoListReturnForXmlRpc getFloppyList(String spUUID);

        /// <summary>
        /// newSize is an int, so it is limited to the XML-RPC int range, unlike the string form of
        /// createVolume's size.
        /// </summary>
        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc extendVolume(String sdUUID, String spUUID, String imgGUID, String volUUID, int newSize);

        [XmlRpcMethod]
        StorageStatusReturnForXmlRpc activateStorageDomain(String sdUUID, String spUUID);

        /// <summary>
        /// deactivateStorageDomain and detachStorageDomain take the same four arguments, with
        /// masterVersion sent as an int.
        /// </summary>
        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc deactivateStorageDomain(String sdUUID, String spUUID, String msdUUID, Int32 masterVersion);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc detachStorageDomain(String sdUUID, String spUUID, String msdUUID, Int32 masterVersion);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc forcedDetachStorageDomain(String sdUUID, String spUUID);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc attachStorageDomain(String sdUUID, String spUUID);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc setStorageDomainDescription(String sdUUID, String description);

        /// <summary>
        /// Here masterVersion is a string, not an int as in the domain calls above, and the reply
        /// decodes as a storage domain list.
        /// </summary>
        [XmlRpcMethod]
        StorageDomainListReturnForXmlRpc reconstructMaster(String spUUID, String msdUUID, String masterVersion);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc extendStorageDomain(String sdUUID, String spUUID, String[] devlist);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc setStoragePoolDescription(String spUUID, String description);

        [XmlRpcMethod]
        StoragePoolInfoReturnForXmlRpc getStoragePoolInfo(String spUUID);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc destroyStoragePool(String spUUID, Int32 hostSpmId, String SCSIKey);

        [XmlRpcMethod]
        OneUuidReturnForXmlRpc deleteImage(String sdUUID, String spUUID, String imgGUID, String postZero);

        [XmlRpcMethod]
        OneUuidReturnForXmlRpc deleteImage(String sdUUID, String spUUID, String imgGUID, String postZero,String force);

        /// <summary>
        /// Full moveImage with trailing postZero and force strings. The next overload sends only
        /// the six leading arguments, in the same order.
        /// </summary>
        [XmlRpcMethod]
        OneUuidReturnForXmlRpc moveImage(String spUUID, String srcDomUUID, String dstDomUUID, String imgGUID, String vmGUID,
                                         Int32 op, String postZero, String force);

        [XmlRpcMethod]
        OneUuidReturnForXmlRpc moveImage(String spUUID, String srcDomUUID, String dstDomUUID, String imgGUID, String vmGUID,
                                         Int32 op);

        /// <summary>
        /// imgDict goes out as an XML-RPC struct made from the caller's XmlRpcStruct entries.
        /// </summary>
        [XmlRpcMethod]
        OneUuidReturnForXmlRpc moveMultipleImages(String spUUID, String srcDomUUID, String dstDomUUID, XmlRpcStruct imgDict, String vmGUID);

        [XmlRpcMethod]
        StorageDomainGuidListReturnForXmlRpc getImageDomainsList(String spUUID, String imgUUID);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc setMaxHosts(Int32 maxHosts);

        /// <summary>
        /// Each element of vms becomes one struct inside an XML-RPC array.
        /// </summary>
        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc updateVM(String spUUID, XmlRpcStruct[] vms);

        [XmlRpcMethod]
        StatusOnlyReturnForXmlRpc removeVM(String spUUID, String vmGUID);

        /// <summary>
        /// Reaches the same remote updateVM as the member above, with StorageDomainId added as a
        /// third argument after vms.
        /// </summary>
        [XmlRpcMethod("updateVM")]
        StatusOnlyReturnForXmlRpc updateVMInImportExport(String spUUID, XmlRpcStruct[] vms, string StorageDomainId);

        /// <summary>
        /// Reaches the same remote removeVM as the member above, with storageDomainId added as a
        /// third argument.
        /// </summary>
        [XmlRpcMethod("removeVM")]
        StatusOnlyReturnForXmlRpc removeVMInImportExport(String spUUID, String vmGUID, string storageDomainId);

        /// <summary>
        /// VMIDList goes out as an XML-RPC array of strings after the two id strings.
        /// </summary>
        [XmlRpcMethod]
        GetVmsInfoReturnForXmlRpc getVmsInfo(String storagePoolId, String storageDomainId, String[] VMIDList);

        [XmlRpcMethod]
        GetVmsListReturnForXmlRpc getVmsList(String storagePoolId, String storageDomainId);
    }
}
