using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.telvatix.pririvia.com")]
    public class IsVmWithSameNameExistParameters
        : VdcQueryParametersBase
    {
        private string vmNameField;

        public IsVmWithSameNameExistParameters()
        {
        }

        public IsVmWithSameNameExistParameters(string vmName)
        {
            VmName = vmName;
        }

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            switch (queryType)
            {
                default:
                    return RegisterableQueryReturnDataType.UNDEFINED;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public string VmName
        {
            get { return vmNameField; }
            set
            {
                if (vmNameField != value)
                {
                    vmNameField = value;
                    RaisePropertyChanged("VmName");
                }
            }
        }
    }
}
