using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ServiceModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{

    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class VdsGroupQueryParamenters : VdcQueryParametersBase
    {
        private guid vdsgroupidField;

        public VdsGroupQueryParamenters()
        {
        }
        public VdsGroupQueryParamenters(Guid vdsgroupid)
        {
           Vdsgroupid = vdsgroupid;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid Vdsgroupid
        {
            get { return vdsgroupidField; }
            set
            {
                if (vdsgroupidField != value)
                {
                    vdsgroupidField = value;
                    RaisePropertyChanged("Vdsgroupid");
                }
            }
        }
    }
}
