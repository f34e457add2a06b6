using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{
    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    [XmlInclude(typeof(AttachUserToTimeLeasedPoolParameters))]
    public class VmPoolUserParameters : VmPoolSimpleUserParameters
    {
        private VdcUser vdcUserDataField;
        private bool isInternalField;
        private guid vmIdField;

        public VmPoolUserParameters()
        {
        }

        public VmPoolUserParameters(Guid vmPoolId, VdcUser user, bool isInternal):
            base(vmPoolId, (Guid)user.UserId)
        {
            VdcUserData = user;
            IsInternal = isInternal;
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 0)]
        public VdcUser VdcUserData
        {
            get
            {
                return vdcUserDataField;
            }
            set
            {
                if (!object.ReferenceEquals(vdcUserDataField, value))
                {
                    vdcUserDataField = value;
                    RaisePropertyChanged("VdcUserData");
                }
            }
        }

        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 1)]
        public bool IsInternal
        {
            get
            {
                return isInternalField;
            }
            set
            {
                if (isInternalField != value)
                {
                    isInternalField = value;
                    RaisePropertyChanged("IsInternal");
                }
            }
        }
       
        [XmlElement(Form = XmlSchemaForm.Unqualified, Order = 2)]
        public guid VmId
        {
            get
            {
                return vmIdField;
            }
            set
            {
                if ((nguid)vmIdField != (nguid)value)
                {
                    vmIdField = value;
                    RaisePropertyChanged("VmId");
                }
            }
        }
    }
}
