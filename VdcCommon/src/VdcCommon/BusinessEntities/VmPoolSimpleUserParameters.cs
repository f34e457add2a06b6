using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [XmlInclude(typeof(AttachUserToTimeLeasedPoolParameters))]
    [DesignerCategory("code")]
    [XmlInclude(typeof(DetachUserFromTimeLeasedPoolParameters))]
    [XmlInclude(typeof(UpdateUserVmPoolParameters))]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlInclude(typeof(VmPoolUserParameters))]
    public class VmPoolSimpleUserParameters : VmPoolParametersBase
    {
        private guid userIdField;

        public VmPoolSimpleUserParameters()
        {
        }

        public VmPoolSimpleUserParameters(Guid vmPoolId, Guid userId)
            : base(vmPoolId)
        {
            UserId = (guid)userId;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public guid UserId
        {
            get
            {
                return userIdField;
            }
            set
            {
                if ((nguid)userIdField != (nguid)value)
                {
                    userIdField = value;
                    RaisePropertyChanged("UserId");
                }
            }
        }
    }
}
