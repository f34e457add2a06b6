namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org"), XmlInclude(typeof(AddVmAndAttachToPoolParameters)), XmlInclude(typeof(AddVmAndAttachToUserParameters)), XmlInclude(typeof(AddVMFromImportCandidateParameters))]
    public class AddVmFromScratchParameters : VmManagementParametersBase
    {
        private DiskImageBase[] diskInfoListField;
        private VmNetworkInterface[] _interfacesField;

        public AddVmFromScratchParameters()
        {
        }

        public AddVmFromScratchParameters(VM vm, List<DiskImageBase> diskInfoList, Guid storageDomainId) : base(vm)
        {
            this.DiskInfoList = (diskInfoList ?? new List<DiskImageBase>()).ToArray();
            this.StorageDomainId = storageDomainId;
            this._interfaces = new List<VmNetworkInterface>().ToArray();
        }

        [XmlElement("DiskInfoList", Order=0, Form=XmlSchemaForm.Unqualified)]
        public DiskImageBase[] DiskInfoList
        {
            get
            {
                if (this.diskInfoListField == null)
                {
                    return new DiskImageBase[0];
                }
                return this.diskInfoListField;
            }
            set
            {
                if (!object.ReferenceEquals(this.diskInfoListField, value))
                {
                    this.diskInfoListField = value;
                    this.RaisePropertyChanged("DiskInfoList");
                }
            }
        }

        [XmlElement("_interfaces", Order=1, Form=XmlSchemaForm.Unqualified)]
        public VmNetworkInterface[] _interfaces
        {
            get
            {
                if (this._interfacesField == null)
                {
                    return new VmNetworkInterface[0];
                }
                return this._interfacesField;
            }
            set
            {
                if (!object.ReferenceEquals(this._interfacesField, value))
                {
                    this._interfacesField = value;
                    this.RaisePropertyChanged("_interfaces");
                }
            }
        }
    }
}
