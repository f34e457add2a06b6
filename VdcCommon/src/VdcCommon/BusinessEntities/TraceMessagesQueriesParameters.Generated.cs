using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ServiceModel;


namespace VdcCommon.BusinessEntities
{
    /// <summary>
    /// Parameters base class, holding Id property
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(GetUserMessagesParameters))]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [XmlInclude(typeof(GetTemplateMessagesParameters))]
    [XmlInclude(typeof(GetEventMessagesParameters))]
    [XmlInclude(typeof(GetVmsMessagesParameters))]
    [DesignerCategory("code")]
    public class GetMessagesByIdParametersBase : VdcQueryParametersBase
    {
        private guid idField;

        public GetMessagesByIdParametersBase()
        {
        }
        public GetMessagesByIdParametersBase(Guid id)
        {
            Id = id;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid Id
        {
            get { return idField; }
            set
            {
                if (idField != value)
                {
                    idField = value;
                    RaisePropertyChanged("Id");
                }
            }
        }
    }

    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class GetVdsMessagesParameters : VdcQueryParametersBase
    {
        private int vdsIdField;

        public GetVdsMessagesParameters()
        {

        }

        public GetVdsMessagesParameters(Int32 vdsId)
        {
            VdsId = vdsId;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public int VdsId
        {
            get { return vdsIdField; }
            set
            {
                if (vdsIdField != value)
                {
                    vdsIdField = value;
                    RaisePropertyChanged("VdsId");
                }
            }
        }
    }

    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [DesignerCategory("code")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class GetVmsMessagesParameters : GetMessagesByIdParametersBase
    {
        public GetVmsMessagesParameters()
        {
        }
        public GetVmsMessagesParameters(Guid vmId) : base(vmId)
        {
        }
    }

    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    public class GetUserMessagesParameters : GetMessagesByIdParametersBase
    {
        public GetUserMessagesParameters()
        {
        }
        public GetUserMessagesParameters(Guid vmId) : base(vmId)
        {
        }
    }

    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [DesignerCategory("code")]
    public class GetEventMessagesParameters : GetMessagesByIdParametersBase
    {
        public GetEventMessagesParameters()
        {
        }
        public GetEventMessagesParameters(Guid vmId) : base(vmId)
        {
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    public class GetTemplateMessagesParameters : GetMessagesByIdParametersBase
    {
        public GetTemplateMessagesParameters()
        {
        }
        public GetTemplateMessagesParameters(Guid vmId) : base(vmId)
        {
        }
    }
}
