using VdcUtils;
using System.Xml.Serialization;

namespace VdcCommon.BusinessEntities
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://service.engine.example")]
    public class VdsVersion : object,
            System.ComponentModel.INotifyPropertyChanged
    {
        private System.Version mFullVersion = null;
        [XmlIgnoreAttribute]
        public System.Version FullVersion
        {
            get
            {
                if (this.mFullVersion == null)
                {
                    try
                    {
                        if (SoftwareVersion != null && SoftwareRevision != null)
                        {
                            string strFullVersion;
                            string[] revision = SoftwareRevision.Split('.');
                            // we check the size of the revision for back compatibility - it may be a single number or a dotted string
                            if (revision.Length > 1)
                            {
                                strFullVersion = string.Format("{0}.{1}", SoftwareVersion, SoftwareRevision);
                            }
                            else
                            {
                                strFullVersion = string.Format("{0}.0.{1}", SoftwareVersion, SoftwareRevision);
                            }
                            
                            mFullVersion = new System.Version(strFullVersion);
                        }
                    }
                    catch 
                    {
                        QLogger.Instance.WarnFormat("Couldn't parse vds version: {0} , {1}",SoftwareVersion, SoftwareRevision);
                    }
                    
                }
                
                return this.mFullVersion;
            }
        }

        [XmlIgnoreAttribute]
        public System.Version PartialVersion
        {
            get
            {
                if (SoftwareVersion != null)
                {
                    return new System.Version(SoftwareVersion);
                }
                return null;
            }
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            VdsVersion objVer = obj as VdsVersion;
            if (objVer == null)
                return false;


            return ( (this.FullVersion == null && objVer.FullVersion == null) ||
                     (this.FullVersion != null && this.FullVersion.Equals(objVer.FullVersion))
            );
        }

        public override int GetHashCode()
        {

            if (this.FullVersion != null)
                return this.FullVersion.GetHashCode();
            else
                return -1; 

        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public string BuildName
        {
            get
            {
                return this.buildNameField;
            }
            set
            {
                if ((this.buildNameField != value))
                {
                    this.buildNameField = value;
                    this.RaisePropertyChanged("BuildName");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 1)]
        public string SoftwareRevision
        {
            get
            {
                return this.softwareRevisionField;
            }
            set
            {
                if ((this.softwareRevisionField != value))
                {
                    this.softwareRevisionField = value;
                    this.RaisePropertyChanged("SoftwareRevision");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 2)]
        public string SoftwareVersion
        {
            get
            {
                return this.softwareVersionField;
            }
            set
            {
                if ((this.softwareVersionField != value))
                {
                    this.softwareVersionField = value;
                    this.RaisePropertyChanged("SoftwareVersion");
                }
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 3)]
        public string VersionName
        {
            get
            {
                return this.versionNameField;
            }
            set
            {
                if ((this.versionNameField != value))
                {
                    this.versionNameField = value;
                    this.RaisePropertyChanged("VersionName");
                }
            }
        }
        private string buildNameField;
        private string softwareRevisionField;
        private string softwareVersionField;
        private string versionNameField;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
