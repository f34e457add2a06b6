using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;


namespace VdcCommon.BusinessEntities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.belraro.org")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RoleWithActionGroupsParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RolesActionMapParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RolesOperationsParameters))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ActionGroupsToRoleParameter))]
    public class RolesParameterBase : VdcActionParametersBase
    {

        private guid roleIdField;

        public RolesParameterBase(Guid roleId)
        {
            this.RoleId = roleId;
        }
        public RolesParameterBase():base()
        {
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public guid RoleId
        {
            get
            {
                return this.roleIdField;
            }
            set
            {
                if (((nguid)this.roleIdField != (nguid)value))
                {
                    this.roleIdField = value;
                    this.RaisePropertyChanged("RoleId");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.belraro.org")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RoleWithActionGroupsParameters))]
    public class RolesOperationsParameters : RolesParameterBase
    {

        private roles roleField;

        public RolesOperationsParameters()
        {
        }

        public RolesOperationsParameters(roles role)
            : base(role.Id)
        {
            this.Role = role;
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public roles Role
        {
            get
            {
                return this.roleField;
            }
            set
            {
                if ((object.ReferenceEquals(this.roleField, value) != true))
                {
                    this.roleField = value;
                    this.RaisePropertyChanged("Role");
                }
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.belraro.org")]
    public class RoleWithActionGroupsParameters : RolesOperationsParameters
    {

        private ActionGroup[] actionGroupsJportField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.List<ActionGroup> ActionGroups
        {
            get
            {
                return this.ActionGroupsJport.ToList();
            }
            set
            {
                this.ActionGroupsJport = value.ToArray();
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ActionGroupsJport", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public ActionGroup[] ActionGroupsJport
        {
            get
            {
                if ((this.actionGroupsJportField == null))
                {
                    return new ActionGroup[0];
                }
                else
                {
                    return this.actionGroupsJportField;
                }
            }
            set
            {
                if ((this.actionGroupsJportField != value))
                {
                    this.actionGroupsJportField = value;
                    this.RaisePropertyChanged("ActionGroupsJport");
                }
            }
        }

        public RoleWithActionGroupsParameters()
        {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.belraro.org")]
    public class ActionGroupsToRoleParameter : RolesParameterBase
    {

        private ActionGroup[] actionGroupsJportField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Collections.Generic.List<ActionGroup> ActionGroups
        {
            get
            {
                return this.ActionGroupsJport.ToList();
            }
            set
            {
                this.ActionGroupsJport = value.ToArray();
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ActionGroupsJport", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=0)]
        public ActionGroup[] ActionGroupsJport
        {
            get
            {
                if ((this.actionGroupsJportField == null))
                {
                    return new ActionGroup[0];
                }
                else
                {
                    return this.actionGroupsJportField;
                }
            }
            set
            {
                if ((this.actionGroupsJportField != value))
                {
                    this.actionGroupsJportField = value;
                    this.RaisePropertyChanged("ActionGroupsJport");
                }
            }
        }

        public ActionGroupsToRoleParameter()
        {
        }
    }
}
