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
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class GetVmByVmIdParameters : VdcQueryParametersBase
    {
        private guid idField;

        #region Constructors

        public GetVmByVmIdParameters()
        {
        }

        public GetVmByVmIdParameters(Guid id)
        {
            Id = id;
        }

        #endregion

        public override RegisterableQueryReturnDataType GetReturnedDataTypeByVdcQueryType(VdcQueryType queryType)
        {
            switch (queryType)
            {
                case VdcQueryType.GetVmByVmId:
                    return RegisterableQueryReturnDataType.IQUERYABLE;
                case VdcQueryType.GetVmInterfacesByVmId:
                    return RegisterableQueryReturnDataType.LIST_IQUERYABLE;
                default:
                    return RegisterableQueryReturnDataType.UNDEFINED;
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid Id
        {
            get { return idField; }
            set
            {
                if ((nguid)idField != (nguid)value)
                {
                    idField = value;
                    RaisePropertyChanged("Id");
                }
            }
        }
    }
}
