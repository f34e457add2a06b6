using System.Text;
using CookComputing.XmlRpc;
using VdcUtils;

namespace VdsBroker
{
    /// <summary>
    /// A class that represents a received response on createStorageDomain XML-RPC call.
    /// </summary>
    public sealed class UuidListReturnForXmlRpc : StatusReturnForXmlRpc
    {

        /// <summary>
        /// List of disks uuids that is attached to VM. This value is overrided with null when sent to XML-RPC shell.
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("uuidlist")]
        public string[] mUuidList;

    }

    /// <summary>
    /// Class to support one uuid XMLRPC response
    /// </summary>
    public sealed class OneUuidReturnForXmlRpc : StatusReturnForXmlRpc
    {

        /// <summary>
        /// With the Ignore mapping, a response that lacks this member leaves the field null instead
        /// of failing deserialization. The same holds for every field marked this way below.
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("uuid")]
        public string mUuid;

    }

    /// <summary>
    /// Class to support one image props XMLRPC response
    /// </summary>
    public sealed class OneImageInfoReturnForXmlRpc : StatusReturnForXmlRpc
    {
        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("info")]
        public XmlRpcStruct mInfo;

        /// <summary>
        /// Builds a multi-line dump for logging: the base status text, then the contents of the
        /// info struct.
        /// </summary>
        public override string ToString()
        {
            StringBuilder key = new StringBuilder();
            key.AppendLine();
            key.Append(base.ToString());
            key.AppendLine();
            ObjectDescriptor.ToStringBuilder(mInfo, key);
            return key.ToString();
        }
    }

    /// <summary>
    /// A class that represents a received response on getStorageDomainsInfo XML-RPC call.
    /// </summary>
    public sealed class IrsStatsAndStatusXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// Statistics struct. It stays null when the service omits it, so readers must check before
        /// use.
        /// </summary>
        [XmlRpcMember("stats"), XmlRpcMissingMapping(MappingAction.Ignore)]
        public XmlRpcStruct stats;
    }

    /// <summary>
    /// A class that represents a received response on list templates XML-RPC call.
    /// </summary>
    public sealed class IrsVMListReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// List of templates guids. This value is overrided with null when sent to XML-RPC shell.
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("vmlist")]
        public string[] mVMList;
    }

    /// <summary>
    /// Response for a single import candidate. Note the member name "vminfo", unlike the plural
    /// response below.
    /// </summary>
    public sealed class ImportCandidateInfoReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// image id to VM info for importing candidate vms
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("vminfo")]
        public XmlRpcStruct mInfoList;
    }

    /// <summary>
    /// Shares the "vmlist" member name with the VM list responses, but here it is deserialized as a
    /// struct, not a string array.
    /// </summary>
    public sealed class ImportCandidatesInfoReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        ///  vm guid to vm info for importing candidate vms
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("vmlist")]
        public XmlRpcStruct mInfoList;
    }

    /// <summary>
    /// A class that represents a received response on list ISO images XML-RPC call.
    /// </summary>
    public sealed class IsoListReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// List of ISO images. This value is overrided with null when sent to XML-RPC shell.
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("isolist")]
        public string[] mVMList;
    }

    /// <summary>
    /// Checking the storage pool status.
    /// </summary>
    public sealed class StorageStatusReturnForXmlRpc : StatusReturnForXmlRpc
    {

        /// <summary>
        /// Storage status: master, slave or unknown.
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("storageStatus")]
        public string mStorageStatus;
    }

    /// <summary>
    /// A class that represents a received response on Connect Storage Pool XML-RPC call.
    /// </summary>
    public sealed class StoragePoolInfoReturnForXmlRpc : StatusReturnForXmlRpc
    {

        /// <summary>
        /// Pool info and per-domain info arrive as two separate structs. Either may be null if
        /// absent.
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("info")]
        public XmlRpcStruct mStoragePoolInfo;

        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("dominfo")]
        public XmlRpcStruct mDomainsList;
        #region Overrides of Object

        /// <summary>
        /// Both structs are appended in order, pool info first and then domains, after the base
        /// status text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder key = new StringBuilder();
            key.AppendLine();
            key.Append(base.ToString());
            key.AppendLine();
            ObjectDescriptor.ToStringBuilder(mStoragePoolInfo, key);
            ObjectDescriptor.ToStringBuilder(mDomainsList, key);
            return key.ToString();
        }

        #endregion
    }

    /// <summary>
    /// A class that represents a received response on GetStorageDomainsList XML-RPC call.
    /// </summary>
    public sealed class StorageDomainGuidListReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// List of storage domains guids. This value is overrided with null when sent to XML-RPC shell.
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("domainslist")]
        public string[] mStorageDomainGuidList;
    }

    /// <summary>
    /// A class that represents a received response on GetVmsInfo XML-RPC call.
    /// </summary>
    public sealed class GetVmsInfoReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// Here "vmlist" is a struct keyed per VM. GetVmsListReturnForXmlRpc reads the same member
        /// name as a string array.
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("vmlist")]
        public XmlRpcStruct vmlist;

        public override string ToString()
        {
            StringBuilder key = new StringBuilder();
            key.AppendLine();
            key.Append(base.ToString());
            key.AppendLine();
            ObjectDescriptor.ToStringBuilder(vmlist, key);
            return key.ToString();
        }
    }

    /// <summary>
    /// A class that represents a received response on GetVmsList XML-RPC call.
    /// </summary>
    public sealed class GetVmsListReturnForXmlRpc : StatusReturnForXmlRpc
    {
        /// <summary>
        /// List of VM guids. This value is overrided with null when sent to XML-RPC shell.
        /// </summary>
        [XmlRpcMissingMapping(MappingAction.Ignore), XmlRpcMember("vmlist")]
        public string[] vmlist;
    }
}
