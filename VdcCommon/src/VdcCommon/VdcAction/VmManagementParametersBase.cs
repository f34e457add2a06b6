/*
 * Parameter objects for actions that create or manage a VM from a full static VM record.
 * VmManagementParametersBase takes its VM id from the record's vm_guid and keeps the record
 * itself. AddVmFromTemplateParameters adds a map of disks keyed by string and a target storage
 * domain.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace VdcCommon.VdcAction
{
    [Serializable]
    [DataContract]
    public class VmManagementParametersBase : VmOperationParameterBase
    {

        public VmManagementParametersBase()
        {
        }

        /// <summary>
        /// Reads vmStatic.vm_guid before anything is stored, so a null record throws a
        /// NullReferenceException here.
        /// </summary>
        public VmManagementParametersBase(VdcDAL.VmStatic vmStatic)
            : base(vmStatic.vm_guid)
        {
            _vmStatic = vmStatic;
        }

        [DataMember]
        private VdcDAL.VmStatic _vmStatic;

        public VdcDAL.VmStatic VmStaticData
        {
            get { return _vmStatic; }
            set { _vmStatic = value; }
        }

        [DataMember]
        public Guid StorageDomainId
        {
            get;
            set;
        }

        [DataMember]
        public bool DontCheckTemplateImages
        {
            get;
            set;
        }

        /// <summary>
        /// This has no DataMember attribute, so data-contract serialization drops it and the
        /// receiving side sees false.
        /// </summary>
        public bool DontAttachToDefaultTag { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AddVmFromTemplateParameters : VmManagementParametersBase
    {
        [DataMember]
        public Dictionary<String, VdcDAL.DiskImageBase> DiskInfoList
        {

            get;
            set;
        }

        /// <summary>
        /// No constructor sets this, so it stays Guid.Empty unless a caller assigns it.
        /// </summary>
        [DataMember]
        public Guid OriginalTemplate;

        public AddVmFromTemplateParameters(VdcDAL.VmStatic vmStatic, Dictionary<string, VdcDAL.DiskImageBase> diskInfoList, Guid storageDomainId)
            : base(vmStatic)
        {
            StorageDomainId = storageDomainId;
            DiskInfoList = diskInfoList;
        }
    }

}
