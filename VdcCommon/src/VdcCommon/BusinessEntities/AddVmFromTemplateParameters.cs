namespace VdcCommon.BusinessEntities
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [GeneratedCode("svcutil", "3.0.4506.648"), Serializable, DesignerCategory("code"), XmlType(Namespace="http://service.engine.belraro.org")]
    public class AddVmFromTemplateParameters : VmManagementParametersBase
    {
        private guid originalTemplateField;
        private valueObjectMap diskInfoListField;

        public AddVmFromTemplateParameters()
        {
        }

        public AddVmFromTemplateParameters(VM vm, System.Collections.Generic.Dictionary<string, DiskImageBase> diskInfoList, Guid storageDomainId) : base(vm)
        {
            this.StorageDomainId = storageDomainId;
            this.DiskInfoList = diskInfoList;
        }

        [XmlElement(Order=0, Form=XmlSchemaForm.Unqualified)]
        public guid OriginalTemplate
        {
            get
            {
                return this.originalTemplateField;
            }
            set
            {
                if (this.originalTemplateField != value)
                {
                    this.originalTemplateField = value;
                    this.RaisePropertyChanged("OriginalTemplate");
                }
            }
        }

        [XmlElement(Order=1, Form=XmlSchemaForm.Unqualified)]
        public valueObjectMap DiskInfoList
        {
            get
            {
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
    }
}
