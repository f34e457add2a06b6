using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ServiceModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{


    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class NetworkNonOperationalQueryParamenters : VdcQueryParametersBase
    {
        private guid vdsgroupidField;
        private network networkField;

        public NetworkNonOperationalQueryParamenters()
        {

        }
        public NetworkNonOperationalQueryParamenters(Guid vdsgroupid, network net)
        {
            Vdsgroupid = vdsgroupid;
            Network = net;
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

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public network Network
        {
            get { return networkField; }
            set
            {
                if (networkField != value)
                {
                    networkField = value;
                    RaisePropertyChanged("Network");
                }
            }
        }
    }
}
