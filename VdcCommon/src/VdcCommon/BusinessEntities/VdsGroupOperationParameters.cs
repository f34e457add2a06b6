using System;
using System.Xml.Serialization;
namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [XmlInclude(typeof(AttachNetworkToVdsGroupParameter))]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.example")]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlInclude(typeof(DisplayNetworkToVdsGroupParameters))]
    public class VdsGroupOperationParameters : VdsGroupParametersBase
    {
        private VDSGroup _vdsGroupField;
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public VDSGroup _vdsGroup
        {
            get
            {
                return this._vdsGroupField;
            }
            set
            {
                if ((object.ReferenceEquals(this._vdsGroupField, value) != true))
                {
                    this._vdsGroupField = value;
                    this.RaisePropertyChanged("_vdsGroup");
                }
            }
        }

        public VdsGroupOperationParameters(VDSGroup group)
            : base(group.ID)
        {
            _vdsGroup = group;
        }

        public VdsGroupOperationParameters()
            : base()
        {
        }
    }
}
