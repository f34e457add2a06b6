using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

#pragma warning disable 108
#pragma warning disable 114

namespace VdcCommon.BusinessEntities {
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://service.engine.ovirt.org")]
    public class UpdateVdsActionParameters : VdsOperationActionParameters
    {
        private bool InstallVdsField;

        private bool IsReinstallOrUpgradeField;

        private string oVirtIsoFileField;
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public bool InstallVds {
            get {
                return this.InstallVdsField;
            }
            set {
                if ((this.InstallVdsField.Equals(value) != true)) {
                    this.InstallVdsField = value;
                    this.RaisePropertyChanged("InstallVds");
                }
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public bool IsReinstallOrUpgrade {
            get {
                return this.IsReinstallOrUpgradeField;
            }
            set {
                if ((this.IsReinstallOrUpgradeField.Equals(value) != true)) {
                    this.IsReinstallOrUpgradeField = value;
                    this.RaisePropertyChanged("IsReinstallOrUpgrade");
                }
            }
        }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public string oVirtIsoFile {
            get {
                return this.oVirtIsoFileField;
            }
            set {
                if (this.oVirtIsoFileField != value) {
                    this.oVirtIsoFileField = value;
                    this.RaisePropertyChanged("oVirtIsoFile");
                }
            }
        }
    }
}
