using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ServiceModel;


namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class GetEventNotificationMethodByTypeParameters : VdcQueryParametersBase
    {
        private EventNotificationMethods methodTypeField;
        private bool methodTypeFieldSpecified;

        public GetEventNotificationMethodByTypeParameters()
        {
        }

        public GetEventNotificationMethodByTypeParameters(EventNotificationMethods mathodType)
        {
            MethodType = mathodType;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public EventNotificationMethods MethodType
        {
            get { return methodTypeField; }
            set
            {
                if (methodTypeField != value)
                {
                    methodTypeField = value;
                    RaisePropertyChanged("MethodType");
                }
                methodTypeFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool MethodTypeSpecified
        {
            get { return methodTypeFieldSpecified; }
            set
            {
                if (methodTypeFieldSpecified != value)
                {
                    methodTypeFieldSpecified = value;
                    RaisePropertyChanged("MethodTypeSpecified");
                }
            }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [DesignerCategory("code")]
    public class GetEventSubscribersBySubscriberIdParameters : VdcQueryParametersBase
    {
        private guid subscriberIdField;

        public GetEventSubscribersBySubscriberIdParameters()
        {
        }

        public GetEventSubscribersBySubscriberIdParameters(Guid subscriberId)
        {
            SubscriberId = subscriberId;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid SubscriberId
        {
            get { return subscriberIdField; }
            set
            {
                if (subscriberIdField != value)
                {
                    subscriberIdField = value;
                    RaisePropertyChanged("SubscriberId");
                }
            }
        }
    }
}
